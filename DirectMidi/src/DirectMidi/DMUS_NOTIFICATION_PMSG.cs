/*
 * Exposes a native notification message through a borrowed pointer; FromPMSG builds it for type
 * code 3. The GUID is read-only and copied out. The option field at 72 and the two general fields
 * at 76 and 80 read and write native memory directly after checkbase.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using directmidi;
using std;

namespace DirectMidi;

/// <summary>
/// A view over a native notification message; the 16-byte GUID fills offsets 56 to 71.
/// </summary>
public class DMUS_NOTIFICATION_PMSG : DMUS_PMSG
{
	protected unsafe _DMUS_NOTIFICATION_PMSG* @base;

	[SpecialName]
	internal unsafe _DMUS_NOTIFICATION_PMSG* op_Implicit()
	{
		checkbase();
		return @base;
	}

	internal unsafe _DMUS_NOTIFICATION_PMSG* baseref()
	{
		checkbase();
		return @base;
	}

	internal unsafe DMUS_NOTIFICATION_PMSG(_DMUS_NOTIFICATION_PMSG* val)
	{
		@base = val;
		NativeMessage = (_DMUS_PMSG*)val;
	}

	/// <summary>
	/// Read-only; it returns a managed copy of the GUID.
	/// </summary>
	public unsafe Guid guidNotificationType
	{
		get
		{
			checkbase();
			return NativeMethods.ToSystemGuid((_GUID*)((nint)@base + 56));
		}
	}

	public unsafe DMUS_NOTIFICATION dwNotificationOption
	{
		get
		{
			checkbase();
			// The int read is cast through uint so the enum keeps the raw 32-bit pattern; the
			// setter reverses the casts.
			return (DMUS_NOTIFICATION)(uint)(*(int*)((nint)@base + 72));
		}
		set
		{
			checkbase();
			*(int*)((nint)@base + 72) = (int)(uint)value;
		}
	}

	public unsafe uint dwField1
	{
		get
		{
			checkbase();
			return (uint)(*(int*)((nint)@base + 76));
		}
		set
		{
			checkbase();
			*(int*)((nint)@base + 76) = (int)value;
		}
	}

	public unsafe uint dwField2
	{
		get
		{
			checkbase();
			return (uint)(*(int*)((nint)@base + 80));
		}
		set
		{
			checkbase();
			*(int*)((nint)@base + 80) = (int)value;
		}
	}
}
