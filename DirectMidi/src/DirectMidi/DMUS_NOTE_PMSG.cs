/*
 * Gives read and write access to the fields of a native note message through a pointer it does not
 * own; FromPMSG builds it when the type code at byte 40 is 1. The constructor keeps one pointer as
 * both the typed field and the common header, so the header properties and the note properties
 * read the same memory. Each accessor first calls checkbase, which throws when the header pointer
 * is null, then reads or writes at a fixed byte offset.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using directmidi;
using std;

namespace DirectMidi;

/// <summary>
/// A view over a native note message; the fields begin at byte 56, right after the common header.
/// </summary>
public class DMUS_NOTE_PMSG : DMUS_PMSG
{
	/// <summary>
	/// Same address as NativeMessage; it is kept typed so op_Implicit and baseref can return it,
	/// but the null check tests the header pointer.
	/// </summary>
	protected unsafe _DMUS_NOTE_PMSG* @base;

	[SpecialName]
	internal unsafe _DMUS_NOTE_PMSG* op_Implicit()
	{
		checkbase();
		return @base;
	}

	internal unsafe _DMUS_NOTE_PMSG* baseref()
	{
		checkbase();
		return @base;
	}

	internal unsafe DMUS_NOTE_PMSG(_DMUS_NOTE_PMSG* val)
	{
		@base = val;
		NativeMessage = (_DMUS_PMSG*)val;
	}

	/// <summary>
	/// A 32-bit value at bytes 56 to 59, which is why the 16-bit fields start at 60.
	/// </summary>
	public unsafe int mtDuration
	{
		get
		{
			checkbase();
			return *(int*)((nint)@base + 56);
		}
		set
		{
			checkbase();
			*(int*)((nint)@base + 56) = value;
		}
	}

	public unsafe ushort wMusicValue
	{
		get
		{
			checkbase();
			return *(ushort*)((nint)@base + 60);
		}
		set
		{
			checkbase();
			*(ushort*)((nint)@base + 60) = value;
		}
	}

	public unsafe ushort wMeasure
	{
		get
		{
			checkbase();
			return *(ushort*)((nint)@base + 62);
		}
		set
		{
			checkbase();
			*(ushort*)((nint)@base + 62) = value;
		}
	}

	/// <summary>
	/// Signed, unlike wMeasure, so it holds -32768 to 32767.
	/// </summary>
	public unsafe short nOffset
	{
		get
		{
			checkbase();
			return *(short*)((nint)@base + 64);
		}
		set
		{
			checkbase();
			*(short*)((nint)@base + 64) = value;
		}
	}

	/// <summary>
	/// From byte 66 onward every field is a single byte, ending with cTranspose at 76.
	/// </summary>
	public unsafe byte bBeat
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 66);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 66) = value;
		}
	}

	public unsafe byte bGrid
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 67);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 67) = value;
		}
	}

	public unsafe byte bVelocity
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 68);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 68) = value;
		}
	}

	/// <summary>
	/// Single byte at 69. The setter writes the whole enum, so if the enum is wider than a byte it
	/// overwrites later fields.
	/// </summary>
	public unsafe DMUS_NOTEF bFlags
	{
		get
		{
			checkbase();
			return (DMUS_NOTEF)(*(byte*)((nint)@base + 69));
		}
		set
		{
			checkbase();
			*(DMUS_NOTEF*)((nint)@base + 69) = value;
		}
	}

	public unsafe byte bTimeRange
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 70);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 70) = value;
		}
	}

	public unsafe byte bDurRange
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 71);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 71) = value;
		}
	}

	public unsafe byte bVelRange
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 72);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 72) = value;
		}
	}

	/// <summary>
	/// Read as one byte at 73. As with bFlags, the setter writes the enum's full width, so a wider
	/// enum would spill into bSubChordLevel and bMidiValue.
	/// </summary>
	public unsafe DMUS_PLAYMODE bPlayModeFlags
	{
		get
		{
			checkbase();
			return (DMUS_PLAYMODE)(*(byte*)((nint)@base + 73));
		}
		set
		{
			checkbase();
			*(DMUS_PLAYMODE*)((nint)@base + 73) = value;
		}
	}

	public unsafe byte bSubChordLevel
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 74);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 74) = value;
		}
	}

	public unsafe byte bMidiValue
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 75);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 75) = value;
		}
	}

	/// <summary>
	/// A signed byte, so the stored value ranges from -128 to 127.
	/// </summary>
	public unsafe sbyte cTranspose
	{
		get
		{
			checkbase();
			return *(sbyte*)((nint)@base + 76);
		}
		set
		{
			checkbase();
			*(sbyte*)((nint)@base + 76) = value;
		}
	}
}
