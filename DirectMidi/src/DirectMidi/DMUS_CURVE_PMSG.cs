/*
 * Exposes the fields of a native curve message as properties that read and write the message
 * memory in place, so changes are seen by anything holding the same pointer. Each accessor first
 * calls checkbase, which tests the header pointer, and then reads at a fixed byte offset from
 * @base. The constructor sets both pointers to the one block.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using directmidi;
using std;

namespace DirectMidi;

public class DMUS_CURVE_PMSG : DMUS_PMSG
{
	protected unsafe _DMUS_CURVE_PMSG* @base;

	[SpecialName]
	internal unsafe _DMUS_CURVE_PMSG* op_Implicit()
	{
		checkbase();
		return @base;
	}

	internal unsafe _DMUS_CURVE_PMSG* baseref()
	{
		checkbase();
		return @base;
	}

	/// <summary>
	/// The constructor stores the same address twice, so the inherited header properties (dwSize at
	/// 0 through dwGroupID at 48) and the curve fields below address one message.
	/// </summary>
	internal unsafe DMUS_CURVE_PMSG(_DMUS_CURVE_PMSG* val)
	{
		@base = val;
		NativeMessage = (_DMUS_PMSG*)val;
	}

	/// <summary>
	/// Curve fields start at byte 56, just past the header; the three 32-bit music-time values
	/// occupy 56, 60 and 64.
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

	public unsafe int mtOriginalStart
	{
		get
		{
			checkbase();
			return *(int*)((nint)@base + 60);
		}
		set
		{
			checkbase();
			*(int*)((nint)@base + 60) = value;
		}
	}

	public unsafe int mtResetDuration
	{
		get
		{
			checkbase();
			return *(int*)((nint)@base + 64);
		}
		set
		{
			checkbase();
			*(int*)((nint)@base + 64) = value;
		}
	}

	/// <summary>
	/// Three signed 16-bit values follow at 68, 70 and 72, so writing -1 stores 0xFFFF.
	/// </summary>
	public unsafe short nStartValue
	{
		get
		{
			checkbase();
			return *(short*)((nint)@base + 68);
		}
		set
		{
			checkbase();
			*(short*)((nint)@base + 68) = value;
		}
	}

	public unsafe short nEndValue
	{
		get
		{
			checkbase();
			return *(short*)((nint)@base + 70);
		}
		set
		{
			checkbase();
			*(short*)((nint)@base + 70) = value;
		}
	}

	public unsafe short nResetValue
	{
		get
		{
			checkbase();
			return *(short*)((nint)@base + 72);
		}
		set
		{
			checkbase();
			*(short*)((nint)@base + 72) = value;
		}
	}

	public unsafe ushort wMeasure
	{
		get
		{
			checkbase();
			return *(ushort*)((nint)@base + 74);
		}
		set
		{
			checkbase();
			*(ushort*)((nint)@base + 74) = value;
		}
	}

	public unsafe short nOffset
	{
		get
		{
			checkbase();
			return *(short*)((nint)@base + 76);
		}
		set
		{
			checkbase();
			*(short*)((nint)@base + 76) = value;
		}
	}

	/// <summary>
	/// Single bytes from 78 to 83 are packed with no padding between them.
	/// </summary>
	public unsafe byte bBeat
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 78);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 78) = value;
		}
	}

	public unsafe byte bGrid
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 79);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 79) = value;
		}
	}

	/// <summary>
	/// The getter widens the byte at offset 80 to the enum; for example, a stored 3 comes back as
	/// (DMUS_CURVET)3.
	/// </summary>
	public unsafe DMUS_CURVET bType
	{
		get
		{
			checkbase();
			return (DMUS_CURVET)(*(byte*)((nint)@base + 80));
		}
		set
		{
			checkbase();
			*(DMUS_CURVET*)((nint)@base + 80) = value;
		}
	}

	public unsafe DMUS_CURVES bCurveShape
	{
		get
		{
			checkbase();
			return (DMUS_CURVES)(*(byte*)((nint)@base + 81));
		}
		set
		{
			checkbase();
			*(DMUS_CURVES*)((nint)@base + 81) = value;
		}
	}

	public unsafe byte bCCData
	{
		get
		{
			checkbase();
			return *(byte*)((nint)@base + 82);
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 82) = value;
		}
	}

	public unsafe DMUS_CURVE bFlags
	{
		get
		{
			checkbase();
			return (DMUS_CURVE)(*(byte*)((nint)@base + 83));
		}
		set
		{
			checkbase();
			*(DMUS_CURVE*)((nint)@base + 83) = value;
		}
	}

	public unsafe ushort wParamType
	{
		get
		{
			checkbase();
			return *(ushort*)((nint)@base + 84);
		}
		set
		{
			checkbase();
			*(ushort*)((nint)@base + 84) = value;
		}
	}

	public unsafe ushort wMergeIndex
	{
		get
		{
			checkbase();
			return *(ushort*)((nint)@base + 86);
		}
		set
		{
			checkbase();
			*(ushort*)((nint)@base + 86) = value;
		}
	}
}
