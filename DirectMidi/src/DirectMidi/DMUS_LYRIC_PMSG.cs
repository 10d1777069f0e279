/*
 * Read-only view of a lyric message whose text starts at byte 56 of the native block; the
 * constructor aliases the header pointer to the same address.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using directmidi;
using std;

namespace DirectMidi;

public class DMUS_LYRIC_PMSG : DMUS_PMSG
{
	protected unsafe _DMUS_LYRIC_PMSG* @base;

	[SpecialName]
	internal unsafe _DMUS_LYRIC_PMSG* op_Implicit()
	{
		checkbase();
		return @base;
	}

	internal unsafe _DMUS_LYRIC_PMSG* baseref()
	{
		checkbase();
		return @base;
	}

	internal unsafe DMUS_LYRIC_PMSG(_DMUS_LYRIC_PMSG* val)
	{
		@base = val;
		NativeMessage = (_DMUS_PMSG*)val;
	}

	public unsafe string wszString
	{
		get
		{
			checkbase();
			// Converts the wide characters at that offset through NativeMethods.WideToString on
			// every read, and the wrapper keeps no copy of the text.
			return NativeMethods.WideToString((char*)((nint)@base + 56));
		}
	}
}
