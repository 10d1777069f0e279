/*
 * Wraps a native performance message by pointer and exposes its header fields as read-write
 * properties that access the memory in place. FromPMSG reads the type field at byte 40 and picks
 * the matching typed wrapper, which aliases the same pointer so both header and type-specific
 * fields are reachable. These classes do not free the message.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using directmidi;
using std;

namespace DirectMidi;

public class PmsgBase
{
	/// <summary>
	/// Every header property reads through this pointer; subclasses set it alongside their own
	/// typed pointer.
	/// </summary>
	protected unsafe _DMUS_PMSG* NativeMessage;

	protected unsafe void checkbase()
	{
		if (NativeMessage == null)
		{
			throw new ArgumentNullException("Already disposed of this object");
		}
	}

	public PmsgBase()
	{
	}

	internal unsafe _DMUS_PMSG* baseref()
	{
		checkbase();
		return NativeMessage;
	}
}

public class DMUS_PMSG : PmsgBase
{
	public unsafe uint dwSize
	{
		get
		{
			checkbase();
			return (uint)(*(int*)NativeMessage);
		}
		set
		{
			checkbase();
			*(int*)NativeMessage = (int)value;
		}
	}

	/// <summary>
	/// Sits at byte 8 rather than 4: the 64-bit reference time follows the 4-byte size at 0,
	/// leaving a 4-byte gap.
	/// </summary>
	public unsafe long rtTime
	{
		get
		{
			checkbase();
			return *(long*)((nint)NativeMessage + 8);
		}
		set
		{
			checkbase();
			*(long*)((nint)NativeMessage + 8) = value;
		}
	}

	public unsafe int mtTime
	{
		get
		{
			checkbase();
			return *(int*)((nint)NativeMessage + 16);
		}
		set
		{
			checkbase();
			*(int*)((nint)NativeMessage + 16) = value;
		}
	}

	public unsafe uint dwFlags
	{
		get
		{
			checkbase();
			return (uint)(*(int*)((nint)NativeMessage + 20));
		}
		set
		{
			checkbase();
			*(int*)((nint)NativeMessage + 20) = (int)value;
		}
	}

	public unsafe uint dwPChannel
	{
		get
		{
			checkbase();
			return (uint)(*(int*)((nint)NativeMessage + 24));
		}
		set
		{
			checkbase();
			*(int*)((nint)NativeMessage + 24) = (int)value;
		}
	}

	public unsafe uint dwVirtualTrackID
	{
		get
		{
			checkbase();
			return (uint)(*(int*)((nint)NativeMessage + 28));
		}
		set
		{
			checkbase();
			*(int*)((nint)NativeMessage + 28) = (int)value;
		}
	}

	/// <summary>
	/// Each read builds a new IDirectMusicTool around the pointer at byte 32, passing addRef: true;
	/// there is no setter.
	/// </summary>
	public unsafe IDirectMusicTool pTool
	{
		get
		{
			checkbase();
			return new IDirectMusicTool(*(global::IDirectMusicTool**)((nint)NativeMessage + 32), addRef: true);
		}
	}

	/// <summary>
	/// The pointers at 32 and 36 are 4 bytes apart and dwType follows at 40, so this layout matches
	/// 4-byte pointers.
	/// </summary>
	public unsafe IDirectMusicGraph pGraph
	{
		get
		{
			checkbase();
			return new IDirectMusicGraph(*(global::IDirectMusicGraph**)((nint)NativeMessage + 36), addRef: true);
		}
	}

	public unsafe DMUS_PMSGT dwType
	{
		get
		{
			checkbase();
			return (DMUS_PMSGT)(uint)(*(int*)((nint)NativeMessage + 40));
		}
		set
		{
			checkbase();
			*(int*)((nint)NativeMessage + 40) = (int)(uint)value;
		}
	}

	public unsafe uint dwVoiceID
	{
		get
		{
			checkbase();
			return (uint)(*(int*)((nint)NativeMessage + 44));
		}
		set
		{
			checkbase();
			*(int*)((nint)NativeMessage + 44) = (int)value;
		}
	}

	public unsafe uint dwGroupID
	{
		get
		{
			checkbase();
			return (uint)(*(int*)((nint)NativeMessage + 48));
		}
		set
		{
			checkbase();
			*(int*)((nint)NativeMessage + 48) = (int)value;
		}
	}

	internal unsafe DMUS_PMSG(_DMUS_PMSG* val)
	{
		NativeMessage = val;
	}

	/// <summary>
	/// Leaves the pointer null. Subclass constructors run this first and then assign NativeMessage
	/// themselves.
	/// </summary>
	protected unsafe DMUS_PMSG()
	{
		NativeMessage = null;
	}

	internal static unsafe DMUS_PMSG FromPMSG(_DMUS_PMSG* msg)
	{
		if (msg == null)
		{
			return null;
		}
		// Same field as dwType. A message whose type is 5 becomes a DMUS_CURVE_PMSG. Types 10, 11
		// and any value outside 0 to 14 fall back to the plain header wrapper, and 13 and 14 both
		// map to the lyric wrapper.
		switch (*(int*)((nint)msg + 40))
		{
		case 0:
			return new DMUS_MIDI_PMSG((_DMUS_MIDI_PMSG*)msg);
		case 1:
			return new DMUS_NOTE_PMSG((_DMUS_NOTE_PMSG*)msg);
		case 2:
			return new DMUS_SYSEX_PMSG((_DMUS_SYSEX_PMSG*)msg);
		case 3:
			return new DMUS_NOTIFICATION_PMSG((_DMUS_NOTIFICATION_PMSG*)msg);
		case 4:
			return new DMUS_TEMPO_PMSG((_DMUS_TEMPO_PMSG*)msg);
		case 5:
			return new DMUS_CURVE_PMSG((_DMUS_CURVE_PMSG*)msg);
		case 6:
			return new DMUS_TIMESIG_PMSG((_DMUS_TIMESIG_PMSG*)msg);
		case 7:
			return new DMUS_PATCH_PMSG((_DMUS_PATCH_PMSG*)msg);
		case 8:
			return new DMUS_TRANSPOSE_PMSG((_DMUS_TRANSPOSE_PMSG*)msg);
		case 9:
			return new DMUS_CHANNEL_PRIORITY_PMSG((_DMUS_CHANNEL_PRIORITY_PMSG*)msg);
		case 10:
			return new DMUS_PMSG(msg);
		case 11:
			return new DMUS_PMSG(msg);
		case 12:
			return new DMUS_WAVE_PMSG((_DMUS_WAVE_PMSG*)msg);
		case 13:
			return new DMUS_LYRIC_PMSG((_DMUS_LYRIC_PMSG*)msg);
		case 14:
			return new DMUS_LYRIC_PMSG((_DMUS_LYRIC_PMSG*)msg);
		default:
			return new DMUS_PMSG(msg);
		}
	}
}
