/*
 * Typed view of a channel-priority performance message. One pointer serves both the shared header
 * properties from DMUS_PMSG and dwChannelPriority at byte 56.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using directmidi;
using std;

namespace DirectMidi;

public class DMUS_CHANNEL_PRIORITY_PMSG : DMUS_PMSG
{
	protected unsafe _DMUS_CHANNEL_PRIORITY_PMSG* @base;

	[SpecialName]
	internal unsafe _DMUS_CHANNEL_PRIORITY_PMSG* op_Implicit()
	{
		checkbase();
		return @base;
	}

	internal unsafe _DMUS_CHANNEL_PRIORITY_PMSG* baseref()
	{
		checkbase();
		return @base;
	}

	internal unsafe DMUS_CHANNEL_PRIORITY_PMSG(_DMUS_CHANNEL_PRIORITY_PMSG* val)
	{
		@base = val;
		NativeMessage = (_DMUS_PMSG*)val;
	}

	public unsafe uint dwChannelPriority
	{
		get
		{
			checkbase();
			return (uint)(*(int*)((nint)@base + 56));
		}
		set
		{
			checkbase();
			*(int*)((nint)@base + 56) = (int)value;
		}
	}
}
