/*
 * Wraps a native MIDI message pointer without owning it and exposes its status byte and two data
 * bytes as properties that read and write the native memory directly. The header pointer and the
 * MIDI fields share one block.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using directmidi;
using std;

namespace DirectMidi;

/// <summary>
/// The three MIDI bytes sit at offsets 56 to 58, right after the header.
/// </summary>
public class DMUS_MIDI_PMSG : DMUS_PMSG
{
	protected unsafe _DMUS_MIDI_PMSG* @base;

	[SpecialName]
	internal unsafe _DMUS_MIDI_PMSG* op_Implicit()
	{
		checkbase();
		return @base;
	}

	internal unsafe _DMUS_MIDI_PMSG* baseref()
	{
		checkbase();
		return @base;
	}

	/// <summary>
	/// FromPMSG calls this when the type code at byte 40 is 0.
	/// </summary>
	internal unsafe DMUS_MIDI_PMSG(_DMUS_MIDI_PMSG* val)
	{
		@base = val;
		NativeMessage = (_DMUS_PMSG*)val;
	}

	public unsafe byte bStatus
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 56);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 56) = value;
		}
	}

	public unsafe byte bByte1
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 57);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 57) = value;
		}
	}

	public unsafe byte bByte2
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 58);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 58) = value;
		}
	}
}
