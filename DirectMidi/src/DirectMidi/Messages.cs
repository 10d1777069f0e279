using directmidi;

namespace DirectMidi;

/// <summary>
/// The system-exclusive message: its length and data follow the header.
/// </summary>
public class DMUS_SYSEX_PMSG : DMUS_PMSG
{
	internal unsafe DMUS_SYSEX_PMSG(_DMUS_SYSEX_PMSG* val)
	{
		NativeMessage = (_DMUS_PMSG*)val;
	}
}

/// <summary>
/// The tempo change message.
/// </summary>
public class DMUS_TEMPO_PMSG : DMUS_PMSG
{
	internal unsafe DMUS_TEMPO_PMSG(_DMUS_TEMPO_PMSG* val)
	{
		NativeMessage = (_DMUS_PMSG*)val;
	}
}

/// <summary>
/// The time signature message.
/// </summary>
public class DMUS_TIMESIG_PMSG : DMUS_PMSG
{
	internal unsafe DMUS_TIMESIG_PMSG(_DMUS_TIMESIG_PMSG* val)
	{
		NativeMessage = (_DMUS_PMSG*)val;
	}
}

/// <summary>
/// The patch change message.
/// </summary>
public class DMUS_PATCH_PMSG : DMUS_PMSG
{
	internal unsafe DMUS_PATCH_PMSG(_DMUS_PATCH_PMSG* val)
	{
		NativeMessage = (_DMUS_PMSG*)val;
	}
}

/// <summary>
/// The transposition message.
/// </summary>
public class DMUS_TRANSPOSE_PMSG : DMUS_PMSG
{
	internal unsafe DMUS_TRANSPOSE_PMSG(_DMUS_TRANSPOSE_PMSG* val)
	{
		NativeMessage = (_DMUS_PMSG*)val;
	}
}

/// <summary>
/// The wave message.
/// </summary>
public class DMUS_WAVE_PMSG : DMUS_PMSG
{
	internal unsafe DMUS_WAVE_PMSG(_DMUS_WAVE_PMSG* val)
	{
		NativeMessage = (_DMUS_PMSG*)val;
	}
}
