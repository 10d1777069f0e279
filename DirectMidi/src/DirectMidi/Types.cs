/*
 * Declares the constants and structures the DirectMidi wrappers pass to and from DirectMusic and
 * DirectSound. These cover result codes, flag sets, message, curve and notification kinds,
 * parameter-type identifiers, and sequential structures whose field order and widths must match
 * the native ones. Enums marked Flags combine by bitwise OR; the others hold exactly one value.
 */
using System;
using System.Runtime.InteropServices;

namespace DirectMidi;

/// <summary>
/// Results a tool returns to the performance.
/// </summary>
public enum HR_DMUS
{
	S_OK = 0,
	S_FALSE = 1,
	DMUS_S_REQUEUE = 0x08781200,
	DMUS_S_FREE = 0x08781210,
	/// <summary>
	/// Under the HRESULT rule, codes at or above zero, including S_FALSE and the DMUS_S values, are
	/// successes. Failure codes have the top bit set, which makes them negative and needs unchecked
	/// to write as an int.
	/// </summary>
	E_NOTIMPL = unchecked((int)0x80004001),
	E_FAIL = unchecked((int)0x80004005)
}

/// <summary>
/// Port capability flags of INFOPORT.dwFlags. AVAILABLE marks a port that can be activated.
/// </summary>
[Flags]
public enum DMUS_PC : uint
{
	DLS = 0x1,
	EXTERNAL = 0x2,
	SOFTSYNTH = 0x4,
	/// <summary>
	/// The top bit fits only because the enum is based on uint. Test it with (flags &amp;
	/// DMUS_PC.AVAILABLE) != 0, since other bits may be set alongside it.
	/// </summary>
	AVAILABLE = 0x80000000
}

/// <summary>
/// Which port parameters SetPortParams sets.
/// </summary>
[Flags]
public enum SET : uint
{
	/// <summary>
	/// SET.BUS | SET.SAMPLERATE is 0x5 and sets the bus and sample rate but not the channels.
	/// </summary>
	BUS = 0x1,
	CHANNELS = 0x2,
	SAMPLERATE = 0x4
}

/// <summary>
/// Channel message commands, the high nibble of the status byte.
/// </summary>
public enum MidiMessage : byte
{
	/// <summary>
	/// Under the MIDI standard the low nibble of a status byte carries the channel, so NoteOn on
	/// channel 2 is the status byte 0x92.
	/// </summary>
	NoteOff = 0x80,
	NoteOn = 0x90,
	ProgramChange = 0xC0
}

public enum DMUS_APATH : uint
{
	SHARED_STEREOPLUSREVERB = 1,
	DYNAMIC_3D = 6,
	DYNAMIC_MONO = 7,
	DYNAMIC_STEREO = 8,
	SHARED_STEREO = 9
}

[Flags]
public enum DMUS_AUDIOF : uint
{
	_3D = 0x1,
	ENVIRON = 0x2,
	EAX = 0x4,
	DMOS = 0x8,
	STREAMING = 0x10,
	BUFFERS = 0x20,
	/// <summary>
	/// ALL is the OR of the six flags above, 0x1+0x2+0x4+0x8+0x10+0x20 = 0x3F; a new flag is not
	/// part of ALL unless ALL is widened too.
	/// </summary>
	ALL = 0x3F
}

[Flags]
public enum DMUS_AUDIOP : uint
{
	FEATURES = 0x1,
	VOICES = 0x2,
	SAMPLERATE = 0x4,
	DEFAULTSYNTH = 0x8
}

[Flags]
public enum DMUS_SEGF : uint
{
	/// <summary>
	/// Each flag is a single bit, so options such as DMUS_SEGF.MEASURE | DMUS_SEGF.SECONDARY
	/// combine into 0x2080.
	/// </summary>
	REFTIME = 0x40,
	SECONDARY = 0x80,
	QUEUE = 0x100,
	CONTROL = 0x200,
	AFTERPREPARETIME = 0x400,
	GRID = 0x800,
	BEAT = 0x1000,
	MEASURE = 0x2000,
	DEFAULT = 0x4000,
	NOINVALIDATE = 0x8000
}

public enum DMUS_CLOCKTYPE
{
	SYSTEM = 0,
	WAVE = 1
}

public enum DMUS_PMSGT : uint
{
	MIDI = 0,
	NOTE = 1,
	SYSEX = 2,
	NOTIFICATION = 3,
	TEMPO = 4,
	CURVE = 5,
	TIMESIG = 6,
	PATCH = 7,
	TRANSPOSE = 8,
	CHANNEL_PRIORITY = 9,
	STOP = 10,
	DIRTY = 11,
	WAVE = 12,
	LYRIC = 13,
	SCRIPTLYRIC = 14,
	USER = 255
}

public enum DMUS_PMSGF_TOOL : uint
{
	IMMEDIATE = 1,
	QUEUE = 2,
	ATTIME = 4
}

public enum DMUS_CURVET : byte
{
	PBCURVE = 3,
	CCCURVE = 4,
	MATCURVE = 5,
	PATCURVE = 6,
	RPNCURVE = 7,
	NRPNCURVE = 8
}

public enum DMUS_CURVES : byte
{
	LINEAR = 0,
	INSTANT = 1,
	EXP = 2,
	LOG = 3,
	SINE = 4
}

[Flags]
public enum DMUS_CURVE : byte
{
	RESET = 1,
	START_FROM_CURRENT = 2
}

[Flags]
public enum DMUS_NOTEF : byte
{
	NOTEON = 1,
	NOINVALIDATE = 2,
	NOINVALIDATE_INSCALE = 4,
	NOINVALIDATE_INCHORD = 8,
	REGENERATE = 0x10
}

[Flags]
public enum DMUS_PLAYMODE : byte
{
	/// <summary>
	/// FIXED is zero, so it cannot be tested with &amp;; compare the whole value instead.
	/// </summary>
	FIXED = 0,
	KEY_ROOT = 1,
	CHORD_ROOT = 2,
	SCALE_INTERVALS = 4,
	CHORD_INTERVALS = 8,
	NONE = 0x10
}

public enum DMUS_NOTIFICATION : uint
{
	SEGSTART = 0,
	SEGEND = 1,
	SEGALMOSTEND = 2,
	SEGLOOP = 3,
	SEGABORT = 4
}

public enum DS3D_APPLY : uint
{
	IMMEDIATE = 0,
	DEFERRED = 1
}

/// <summary>
/// The parameter types GetParam and SetParam accept; NativeMethods.GetParamType pairs each with the
/// structure it carries.
/// </summary>
public static class ParamGUID
{
	/// <summary>
	/// Each value must stay unique, since GetParamType tells the parameter types apart by it.
	/// </summary>
	public static readonly Guid Clear_All_Bands = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a01");
	public static readonly Guid CommandParam = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a02");
	public static readonly Guid CommandParam2 = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a03");
	public static readonly Guid CommandParamNext = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a04");
	public static readonly Guid Disable_Auto_Download = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a05");
	public static readonly Guid DisableTempo = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a06");
	public static readonly Guid DisableTimeSig = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a07");
	public static readonly Guid Enable_Auto_Download = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a08");
	public static readonly Guid EnableTempo = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a09");
	public static readonly Guid EnableTimeSig = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a0a");
	public static readonly Guid MuteParam = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a0b");
	public static readonly Guid Play_Marker = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a0c");
	public static readonly Guid RhythmParam = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a0d");
	public static readonly Guid SeedVariations = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a0e");
	public static readonly Guid StandardMIDIFile = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a0f");
	public static readonly Guid TempoParam = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a10");
	public static readonly Guid TimeSignature = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a11");
	public static readonly Guid Valid_Start_Time = new Guid("8ef0f1bd-bcb1-4a56-9d2b-9a4d6e0c3a12");
}

[StructLayout(LayoutKind.Sequential)]
public struct DMUS_COMMAND_PARAM
{
	public byte bCommand;
	public byte bGrooveLevel;
	public byte bGrooveRange;
	public byte bRepeatMode;
}

[StructLayout(LayoutKind.Sequential)]
public struct DMUS_COMMAND_PARAM_2
{
	/// <summary>
	/// The int comes first, so the four bytes after it start at offset 4 and the structure is 8
	/// bytes.
	/// </summary>
	public int mtTime;
	public byte bCommand;
	public byte bGrooveLevel;
	public byte bGrooveRange;
	public byte bRepeatMode;
}

[StructLayout(LayoutKind.Sequential)]
public struct DMUS_PLAY_MARKER_PARAM
{
	public int mtTime;
}

/// <summary>
/// Its fields take 4 + 1 + 1 + 2 bytes with no padding, so the structure is 8 bytes, and
/// DMUS_RHYTHM_PARAM, which embeds it, is 12.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct DMUS_TIMESIGNATURE
{
	public int mtTime;
	public byte bBeatsPerMeasure;
	public byte bBeat;
	public ushort wGridsPerBeat;
}

[StructLayout(LayoutKind.Sequential)]
public struct DMUS_RHYTHM_PARAM
{
	public DMUS_TIMESIGNATURE TimeSig;
	public uint dwRhythmPattern;
}

[StructLayout(LayoutKind.Sequential)]
public struct DMUS_TEMPO_PARAM
{
	public int mtTime;
	/// <summary>
	/// With default packing, the double is aligned to offset 8, leaving 4 padding bytes after
	/// mtTime, so the structure is 16 bytes.
	/// </summary>
	public double dblTempo;
}

[StructLayout(LayoutKind.Sequential)]
public struct DMUS_VALID_START_PARAM
{
	public int mtTime;
}

[StructLayout(LayoutKind.Sequential)]
public struct D3DVECTOR
{
	public float x;
	public float y;
	public float z;
}

[StructLayout(LayoutKind.Sequential)]
public struct DS3DBUFFER
{
	/// <summary>
	/// By DirectSound convention, dwSize holds the structure's own size, which is 64 bytes with
	/// these fields: 4 for dwSize, 36 for the three vectors and 24 for the six other fields.
	/// </summary>
	public uint dwSize;
	public D3DVECTOR vPosition;
	public D3DVECTOR vVelocity;
	public uint dwInsideConeAngle;
	public uint dwOutsideConeAngle;
	public D3DVECTOR vConeOrientation;
	public int lConeOutsideVolume;
	public float flMinDistance;
	public float flMaxDistance;
	public uint dwMode;
}

[StructLayout(LayoutKind.Sequential)]
public struct DS3DLISTENER
{
	/// <summary>
	/// Here dwSize is again 64: 4 for itself, 48 for the four vectors and 12 for the three factors.
	/// </summary>
	public uint dwSize;
	public D3DVECTOR vPosition;
	public D3DVECTOR vVelocity;
	public D3DVECTOR vOrientFront;
	public D3DVECTOR vOrientTop;
	public float flDistanceFactor;
	public float flRolloffFactor;
	public float flDopplerFactor;
}
