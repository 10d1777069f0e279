using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using directmidi;
using std;

namespace DirectMidi;

/// <summary>
/// A view over a native curve message; the fields follow the common header, which ends at byte 56.
/// </summary>
public class DMUS_CURVE_PMSG : DMUS_PMSG
{
	protected unsafe _DMUS_CURVE_PMSG* @base;

	[SpecialName]
	internal unsafe _DMUS_CURVE_PMSG* op_Implicit()
	{
		checkbase();
		_DMUS_CURVE_PMSG* result = @base;
		return result;
	}

	internal unsafe _DMUS_CURVE_PMSG* baseref()
	{
		checkbase();
		_DMUS_CURVE_PMSG* result = @base;
		return result;
	}

	internal unsafe DMUS_CURVE_PMSG(_DMUS_CURVE_PMSG* val)
	{
		@base = val;
		NativeMessage = (_DMUS_PMSG*)val;
	}

	/// <summary>
	/// These three 32-bit fields sit at bytes 56, 60 and 64, so the 16-bit fields begin at 68.
	/// </summary>
	public unsafe int mtDuration
	{
		get
		{
			checkbase();
			int result = *(int*)((nint)@base + 56);
			return result;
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
			int result = *(int*)((nint)@base + 60);
			return result;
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
			int result = *(int*)((nint)@base + 64);
			return result;
		}
		set
		{
			checkbase();
			*(int*)((nint)@base + 64) = value;
		}
	}

	public unsafe short nStartValue
	{
		get
		{
			checkbase();
			short result = *(short*)((nint)@base + 68);
			return result;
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
			short result = *(short*)((nint)@base + 70);
			return result;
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
			short result = *(short*)((nint)@base + 72);
			return result;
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
			ushort result = *(ushort*)((nint)@base + 74);
			return result;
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
			short result = *(short*)((nint)@base + 76);
			return result;
		}
		set
		{
			checkbase();
			*(short*)((nint)@base + 76) = value;
		}
	}

	public unsafe byte bBeat
	{
		get
		{
			checkbase();
			byte result = *(byte*)((nint)@base + 78);
			return result;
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
			byte result = *(byte*)((nint)@base + 79);
			return result;
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 79) = value;
		}
	}

	/// <summary>
	/// Stored as a single byte at offset 80. The setter writes the enum's full size, so if the enum
	/// is wider than a byte it also overwrites the following fields.
	/// </summary>
	public unsafe DMUS_CURVET bType
	{
		get
		{
			checkbase();
			DMUS_CURVET result = (DMUS_CURVET)(*(byte*)((nint)@base + 80));
			return result;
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
			DMUS_CURVES result = (DMUS_CURVES)(*(byte*)((nint)@base + 81));
			return result;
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
			byte result = *(byte*)((nint)@base + 82);
			return result;
		}
		set
		{
			checkbase();
			*(byte*)((nint)@base + 82) = value;
		}
	}

	/// <summary>
	/// Single byte at 83; the same width rule applies to this setter as to bType.
	/// </summary>
	public unsafe DMUS_CURVE bFlags
	{
		get
		{
			checkbase();
			DMUS_CURVE result = (DMUS_CURVE)(*(byte*)((nint)@base + 83));
			return result;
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
			ushort result = *(ushort*)((nint)@base + 84);
			return result;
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
			ushort result = *(ushort*)((nint)@base + 86);
			return result;
		}
		set
		{
			checkbase();
			*(ushort*)((nint)@base + 86) = value;
		}
	}
}
