/*
 * Managed wrappers that each own one native DirectMidi object and forward calls to it. A
 * constructor reserves a raw block with NativeMethods.@new, sized for the native class, lets a
 * matching Init function set it up and keeps the returned pointer in @base. Segments, audio paths
 * and performances also store that pointer in a typed field of their own. Methods call native
 * functions directly or by method name through CallNative, and most hand the integer result to
 * NativeMethods.Checked with a Class::Method label. Objects a native call fills, such as INFOPORT
 * or CCollection, are created fresh just before the call.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using directmidi;

namespace DirectMidi;

/// <summary>
/// Common face of the input and output ports.
/// </summary>
public interface CMidiPort
{
}

/// <summary>
/// Base for user-written receivers of an input port's MIDI messages.
/// </summary>
public abstract class CReceiver
{
	public abstract void RecvMidiMsg(long rt, uint dwChannel, uint dwMsg);
}

/// <summary>
/// Owns the native DirectMusic object; Initialize creates DirectMusic and DirectSound.
/// </summary>
public class DirectMusicCore : DirectMusicOwner
{
	public unsafe DirectMusicCore()
	{
		// 16 bytes are reserved for the native CDirectMusic. Every byte count given to @new in
		// this file must equal the size of the native class it is handed to, since the Init
		// function works inside that block.
		@base = NativeMethods.InitDirectMusic((directmidi.CDirectMusic*)NativeMethods.@new(16u));
	}

	public unsafe int Initialize(IntPtr hWnd, object pDirectSound)
	{
		return NativeMethods.Checked(NativeMethods.DirectMusicInitialize(baseref(), hWnd, pDirectSound), "CDirectMusic::Initialize");
	}
}

/// <summary>
/// The native output port: port enumeration and activation, instrument download and MIDI output.
/// </summary>
public class OutputPortRoot : OutputPortOwner
{
	public unsafe OutputPortRoot()
	{
		// InitMidiPort receives 1 here and 0 for InputPortRoot. That argument alone separates the
		// two kinds of port, which otherwise share the same 64-byte block and the generic Port
		// functions.
		@base = (directmidi.COutputPort*)NativeMethods.InitMidiPort((directmidi.CMidiPort*)NativeMethods.@new(64u), 1u);
	}

	public unsafe int Initialize(CDirectMusic DMusic)
	{
		return NativeMethods.Checked(NativeMethods.PortInitialize((directmidi.CMidiPort*)baseref(), DMusic.baseref()), "COutputPort::Initialize");
	}

	/// <summary>
	/// Fills a new INFOPORT for port number dwNumPort, counted from 1; returns 1 past the last port.
	/// </summary>
	public unsafe uint GetPortInfo(uint dwNumPort, ref INFOPORT lpInfoPort)
	{
		// Whatever object the caller passed in is replaced, so the native call always writes into
		// new storage and the caller's previous INFOPORT is left untouched.
		lpInfoPort = new INFOPORT();
		// The int result is cast to uint, so in the default unchecked context a negative result
		// comes back as a large number, for example -1 as 4294967295.
		return (uint)NativeMethods.Checked(NativeMethods.PortGetInfo((directmidi.CMidiPort*)baseref(), dwNumPort, lpInfoPort.baseref()), "COutputPort::GetPortInfo");
	}

	public unsafe int ActivatePort(INFOPORT InfoPort, uint dwSysExSize)
	{
		return NativeMethods.Checked(NativeMethods.PortActivate((directmidi.CMidiPort*)baseref(), InfoPort.baseref(), dwSysExSize), "COutputPort::ActivatePort");
	}

	public unsafe int ActivatePortFromInterface(IDirectMusicPort pPort, uint dwSysExSize)
	{
		return NativeMethods.Checked(NativeMethods.PortActivateFromInterface((directmidi.CMidiPort*)baseref(), pPort.baseref(), dwSysExSize), "COutputPort::ActivatePortFromInterface");
	}

	public unsafe void SetPortParams(uint dwVoices, uint dwAudioChannels, uint dwChannelGroups, SET dwEffectFlags, uint dwSampleRate)
	{
		// The result of SetOutputPortCaps is not passed to Checked, so this call reports nothing
		// back. dwEffectFlags goes over as its raw bits, for example SET.CHANNELS as 2.
		NativeMethods.SetOutputPortCaps(baseref(), dwVoices, dwAudioChannels, dwChannelGroups, (uint)dwEffectFlags, dwSampleRate);
	}

	public unsafe int DownloadInstrument(CInstrument Instrument)
	{
		return NativeMethods.Checked(NativeMethods.OutputPortDownload(baseref(), Instrument.baseref()), "COutputPort::DownloadInstrument");
	}

	public unsafe int UnloadInstrument(CInstrument Instrument)
	{
		return NativeMethods.Checked(NativeMethods.OutputPortUnload(baseref(), Instrument.baseref()), "COutputPort::UnloadInstrument");
	}

	public unsafe int SendMidiMsg(uint dwMsg, uint dwChannelGroup)
	{
		return NativeMethods.Checked(NativeMethods.OutputPortSend(baseref(), dwMsg, dwChannelGroup), "COutputPort::SendMidiMsg");
	}

	public static uint EncodeMidiMsg(MidiMessage Command, byte Channel, byte DataByte1, byte DataByte2)
	{
		// Static because it only packs bytes and touches no native port; the MidiMessage value
		// supplies the high nibble of the status byte.
		return NativeMethods.PackChannelMessage((byte)Command, Channel, DataByte1, DataByte2);
	}

	public unsafe int ReleasePort()
	{
		return NativeMethods.Checked(NativeMethods.PortRelease((directmidi.CMidiPort*)baseref()), "COutputPort::ReleasePort");
	}
}

public class InputPortRoot : InputPortOwner
{
	public unsafe InputPortRoot()
	{
		@base = (directmidi.CInputPort*)NativeMethods.InitMidiPort((directmidi.CMidiPort*)NativeMethods.@new(64u), 0u);
	}

	public unsafe int ActivatePort(INFOPORT InfoPort, uint dwSysExSize)
	{
		// Unlike the output port, these methods call checkbase first and then use @base directly
		// rather than through baseref().
		checkbase();
		return NativeMethods.Checked(NativeMethods.PortActivate((directmidi.CMidiPort*)@base, InfoPort.baseref(), dwSysExSize), "CInputPort::ActivatePort");
	}

	public unsafe int ActivatePortFromInterface(IDirectMusicPort pPort, uint dwSysExSize)
	{
		checkbase();
		return NativeMethods.Checked(NativeMethods.PortActivateFromInterface((directmidi.CMidiPort*)@base, pPort.baseref(), dwSysExSize), "CInputPort::ActivatePortFromInterface");
	}

	/// <summary>
	/// Releasing a port that was never activated does nothing.
	/// </summary>
	public unsafe int ReleasePort()
	{
		checkbase();
		return NativeMethods.Checked(NativeMethods.PortRelease((directmidi.CMidiPort*)@base), "CInputPort::ReleasePort");
	}
}

public class MasterClockRoot : MasterClockOwner
{
	public unsafe MasterClockRoot()
	{
		@base = NativeMethods.InitMasterClock((directmidi.CMasterClock*)NativeMethods.@new(8u));
	}
}

public class SampleInstrumentRoot : SampleInstrumentOwner
{
	public unsafe SampleInstrumentRoot()
	{
		@base = NativeMethods.InitSampleInstrument((directmidi.CSampleInstrument*)NativeMethods.@new(672u));
	}
}

public class InstrumentBase : InstrumentMemoryBlock
{
	public unsafe InstrumentBase()
	{
		@base = NativeMethods.InitInstrument((directmidi.CInstrument*)NativeMethods.@new(548u));
	}

	/// <summary>
	/// The MIDI program the instrument answers to once downloaded.
	/// </summary>
	public unsafe void SetPatch(uint dwPatch)
	{
		// SetPatch and SetNoteRange go straight to native code and return nothing, so no Checked
		// label is produced for them.
		NativeMethods.SetInstrumentPatch(baseref(), dwPatch);
	}

	public unsafe void SetNoteRange(uint dwLowNote, uint dwHighNote)
	{
		NativeMethods.SetNoteRange(baseref(), dwLowNote, dwHighNote);
	}
}

public class CollectionWrapperBase : CollectionMemoryBlock
{
	public unsafe CollectionWrapperBase()
	{
		@base = NativeMethods.InitCollection((directmidi.CCollection*)NativeMethods.@new(8u));
	}

	/// <summary>
	/// Fills a new INSTRUMENTINFO for the instrument at dwIndex; returns non-zero past the end.
	/// </summary>
	public unsafe uint EnumInstrument(uint dwIndex, ref INSTRUMENTINFO InstInfo)
	{
		// A fresh INSTRUMENTINFO replaces the caller's on each call, so an enumeration loop gets a
		// separate object per index.
		InstInfo = new INSTRUMENTINFO();
		return (uint)NativeMethods.Checked(NativeMethods.CollectionEnumInstrument(baseref(), dwIndex, InstInfo.baseref()), "CCollection::EnumInstrument");
	}

	public unsafe int GetInstrument(ref CInstrument Instrument, INSTRUMENTINFO InstInfo)
	{
		// The caller's reference is replaced by a new CInstrument before the native call fills it,
		// so the reference is set even when the call fails.
		Instrument = new CInstrument();
		return NativeMethods.Checked(NativeMethods.CollectionGetInstrument(baseref(), Instrument.baseref(), InstInfo.baseref()), "CCollection::GetInstrument");
	}

	public int GetInstrument(ref CInstrument Instrument, int nIndex)
	{
		INSTRUMENTINFO info = null;
		// An index past the end makes EnumInstrument return non-zero, and E_INVALIDARG then goes
		// through Checked under the GetInstrument label. A negative nIndex such as -1 becomes
		// 4294967295 through the cast and lands far past the end.
		if (EnumInstrument((uint)nIndex, ref info) != 0)
		{
			NativeMethods.Checked(NativeMethods.E_INVALIDARG, "CCollection::GetInstrument");
		}
		// Only after that check does the lookup by INSTRUMENTINFO run, using the info that
		// enumeration filled.
		return GetInstrument(ref Instrument, info);
	}
}

public class DlsLoaderBase : DlsLoaderMemoryBlock
{
	public unsafe DlsLoaderBase()
	{
		@base = NativeMethods.InitDlsLoader((directmidi.CDLSLoader*)NativeMethods.@new(8u));
	}

	public unsafe int Initialize()
	{
		checkbase();
		return NativeMethods.Checked(NativeMethods.DlsLoaderInitialize(@base), "CDLSLoader::Initialize");
	}

	/// <summary>
	/// Loads a DLS file into a new collection; a null file name loads the synthesizer's default one.
	/// </summary>
	public unsafe int LoadDLS(string lpFileName, ref CCollection Collection)
	{
		checkbase();
		// The new collection is created before loading, so Collection always refers to a fresh
		// object, whatever the load returns.
		Collection = new CCollection();
		return NativeMethods.Checked(NativeMethods.DlsLoaderLoad(@base, lpFileName, Collection.baseref()), "CDLSLoader::LoadDLS");
	}

	public unsafe int UnloadCollection(CCollection Collection)
	{
		checkbase();
		return NativeMethods.Checked(NativeMethods.DlsLoaderUnload(@base, Collection.baseref()), "CDLSLoader::UnloadCollection");
	}

	public unsafe int LoadSegment(string lpstrFileName, out CSegment Segment, bool bIsMIDIFile)
	{
		checkbase();
		// An out parameter must be assigned before return. Assigning it before the native call
		// means the caller receives a segment object even when loading fails.
		Segment = new CSegment();
		return NativeMethods.Checked(NativeMethods.CallNative(@base, "LoadSegment", lpstrFileName, (nint)Segment.baseref(), bIsMIDIFile), "CDLSLoader::LoadSegment");
	}

	public unsafe int LoadSegmentFromResource(string strResource, string strResourceType, out CSegment Segment, bool bIsMIDIFile)
	{
		checkbase();
		Segment = new CSegment();
		// Takes the same path as LoadSegment, with the resource name and type in place of a file
		// name.
		return NativeMethods.Checked(NativeMethods.CallNative(@base, "LoadSegmentFromResource", strResource, strResourceType, (nint)Segment.baseref(), bIsMIDIFile), "CDLSLoader::LoadSegmentFromResource");
	}
}

public class Buffer3DBase : Buffer3DMemoryBlock
{
	public unsafe Buffer3DBase()
	{
		@base = NativeMethods.InitBuffer3D((directmidi.C3DBuffer*)NativeMethods.@new(8u));
	}

	/// <summary>
	/// Every Buffer3D setter goes through here: checkbase, then CallNative with the method name and
	/// boxed arguments, then Checked with a label such as "C3DBuffer::SetMode".
	/// </summary>
	private unsafe int Call(string method, params object[] args)
	{
		checkbase();
		return NativeMethods.Checked(NativeMethods.CallNative(@base, method, args), "C3DBuffer::" + method);
	}

	public int SetMode(uint dwMode, DS3D_APPLY dwApply) => Call("SetMode", dwMode, dwApply);
	/// <summary>
	/// CallNative is given the string, not the C# name: SetAllBufferParameters sends
	/// "SetAllParameters" and SetBufferPosition sends "SetPosition". The structure goes into the
	/// argument array as a boxed copy.
	/// </summary>
	public int SetAllBufferParameters([In] ref DS3DBUFFER pcDs3dBuffer, DS3D_APPLY dwApply) => Call("SetAllParameters", pcDs3dBuffer, dwApply);
	public int SetMaxDistance(float flMaxDistance, DS3D_APPLY dwApply) => Call("SetMaxDistance", flMaxDistance, dwApply);
	public int SetMinDistance(float flMinDistance, DS3D_APPLY dwApply) => Call("SetMinDistance", flMinDistance, dwApply);
	public int SetBufferPosition(float x, float y, float z, DS3D_APPLY dwApply) => Call("SetPosition", x, y, z, dwApply);
	public int SetConeAngles(uint dwInsideConeAngle, uint dwOutsideConeAngle, DS3D_APPLY dwApply) => Call("SetConeAngles", dwInsideConeAngle, dwOutsideConeAngle, dwApply);
	public int SetConeOrientation(float x, float y, float z, DS3D_APPLY dwApply) => Call("SetConeOrientation", x, y, z, dwApply);
	public int SetConeOutsideVolume(int lConeOutsideVolume, DS3D_APPLY dwApply) => Call("SetConeOutsideVolume", lConeOutsideVolume, dwApply);
	public int SetVelocity(float x, float y, float z, DS3D_APPLY dwApply) => Call("SetVelocity", x, y, z, dwApply);
}

public class Listener3DBase : Listener3DMemoryBlock
{
	public unsafe Listener3DBase()
	{
		@base = NativeMethods.InitListener3D((directmidi.C3DListener*)NativeMethods.@new(8u));
	}

	/// <summary>
	/// Same path as the buffer setters, labelled "C3DListener::" plus the method name.
	/// </summary>
	private unsafe int Call(string method, params object[] args)
	{
		checkbase();
		return NativeMethods.Checked(NativeMethods.CallNative(@base, method, args), "C3DListener::" + method);
	}

	public int SetAllListenerParameters([In] ref DS3DLISTENER pcListener, DS3D_APPLY dwApply) => Call("SetAllParameters", pcListener, dwApply);
	public int SetDistanceFactor(float flDistanceFactor, DS3D_APPLY dwApply) => Call("SetDistanceFactor", flDistanceFactor, dwApply);
	public int SetDopplerFactor(float flDopplerFactor, DS3D_APPLY dwApply) => Call("SetDopplerFactor", flDopplerFactor, dwApply);
	public int SetRolloffFactor(float flRolloffFactor, DS3D_APPLY dwApply) => Call("SetRolloffFactor", flRolloffFactor, dwApply);
	/// <summary>
	/// SetListenerPosition sends the native name "SetPosition".
	/// </summary>
	public int SetListenerPosition(float x, float y, float z, DS3D_APPLY dwApply) => Call("SetPosition", x, y, z, dwApply);
	public int SetVelocity(float x, float y, float z, DS3D_APPLY dwApply) => Call("SetVelocity", x, y, z, dwApply);
}

public partial class C3DSegment
{
	public unsafe C3DSegment()
	{
		// Unlike the other constructors, no Init function runs here: the 64-byte block is kept as
		// reserved, and segmentPtr holds the same address viewed as a CSegment.
		@base = (directmidi.C3DSegment*)NativeMethods.@new(64u);
		segmentPtr = (directmidi.CSegment*)@base;
	}

	private unsafe int Call(string method, params object[] args)
	{
		checkbase();
		return NativeMethods.Checked(NativeMethods.CallNative(@base, method, args), "C3DSegment::" + method);
	}

	/// <summary>
	/// The performance is passed as its native address; the string names here match the C# method
	/// names one to one, unlike those in Buffer3DBase.
	/// </summary>
	public unsafe int Initialize(CAPathPerformance Performance, DMUS_APATH dwType, uint dwPChannelCount) => Call("Initialize", (nint)Performance.baseref(), dwType, dwPChannelCount);
	public int SetMode(uint dwMode, DS3D_APPLY dwApply) => Call("SetMode", dwMode, dwApply);
	public int SetAllBufferParameters([In] ref DS3DBUFFER pcDs3dBuffer, DS3D_APPLY dwApply) => Call("SetAllBufferParameters", pcDs3dBuffer, dwApply);
	public int SetMaxDistance(float flMaxDistance, DS3D_APPLY dwApply) => Call("SetMaxDistance", flMaxDistance, dwApply);
	public int SetMinDistance(float flMinDistance, DS3D_APPLY dwApply) => Call("SetMinDistance", flMinDistance, dwApply);
	public int SetBufferPosition(float x, float y, float z, DS3D_APPLY dwApply) => Call("SetBufferPosition", x, y, z, dwApply);
	public int SetConeAngles(uint dwInsideConeAngle, uint dwOutsideConeAngle, DS3D_APPLY dwApply) => Call("SetConeAngles", dwInsideConeAngle, dwOutsideConeAngle, dwApply);
	public int SetConeOrientation(float x, float y, float z, DS3D_APPLY dwApply) => Call("SetConeOrientation", x, y, z, dwApply);
	public int SetConeOutsideVolume(int lConeOutsideVolume, DS3D_APPLY dwApply) => Call("SetConeOutsideVolume", lConeOutsideVolume, dwApply);
	public int SetBufferVelocity(float x, float y, float z, DS3D_APPLY dwApply) => Call("SetBufferVelocity", x, y, z, dwApply);
	public int SetAllListenerParameters([In] ref DS3DLISTENER pcListener, DS3D_APPLY dwApply) => Call("SetAllListenerParameters", pcListener, dwApply);
	public int SetDistanceFactor(float flDistanceFactor, DS3D_APPLY dwApply) => Call("SetDistanceFactor", flDistanceFactor, dwApply);
	public int SetDopplerFactor(float flDopplerFactor, DS3D_APPLY dwApply) => Call("SetDopplerFactor", flDopplerFactor, dwApply);
	public int SetRolloffFactor(float flRolloffFactor, DS3D_APPLY dwApply) => Call("SetRolloffFactor", flRolloffFactor, dwApply);
	public int SetListenerPosition(float x, float y, float z, DS3D_APPLY dwApply) => Call("SetListenerPosition", x, y, z, dwApply);
	public int SetListenerVelocity(float x, float y, float z, DS3D_APPLY dwApply) => Call("SetListenerVelocity", x, y, z, dwApply);
}

public partial class CSegment
{
	public unsafe CSegment()
	{
		@base = (directmidi.CSegment*)NativeMethods.@new(64u);
		segmentPtr = @base;
	}
}

public partial class CAudioPath
{
	public unsafe CAudioPath()
	{
		@base = NativeMethods.InitAudioPath((directmidi.CAudioPath*)NativeMethods.@new(8u));
		audioPathPtr = @base;
	}
}

public abstract partial class CPerformance
{
	public unsafe int Stop(ISegment Segment, long i64StopTime, uint dwFlags)
	{
		checkbase();
		// Stop uses performancePtr, which CAPathPerformance and CPortPerformance each set to their
		// own block in their constructors, so it works on either kind of performance.
		return NativeMethods.Checked(NativeMethods.CallNative(performancePtr, "Stop", (nint)Segment.baseref(), i64StopTime, dwFlags), "CPerformance::Stop");
	}
}

public partial class CAPathPerformance
{
	public unsafe CAPathPerformance()
	{
		@base = NativeMethods.InitAudioPathPerformance((directmidi.CAPathPerformance*)NativeMethods.@new(16u));
		// performancePtr is the same block cast to the base CPerformance type that Stop uses.
		performancePtr = (directmidi.CPerformance*)@base;
	}

	private unsafe int Call(string method, params object[] args)
	{
		checkbase();
		return NativeMethods.Checked(NativeMethods.CallNative(@base, method, args), "CAPathPerformance::" + method);
	}

	public unsafe int Initialize(CDirectMusic DMusic, object ppDirectSound, IntPtr hWnd, DMUS_APATH dwDefaultPathType, uint dwPChannelCount, DMUS_AUDIOF dwFlags, DMUS_AUDIOPARAMS pAudioParams)
	{
		// Every argument, including the DirectSound object and the audio parameters, is forwarded
		// as given; the DirectMusic object goes as its native address.
		return Call("Initialize", (nint)DMusic.baseref(), ppDirectSound, hWnd, dwDefaultPathType, dwPChannelCount, dwFlags, pAudioParams);
	}

	/// <summary>
	/// The overloads send different argument lists under one native name: this one passes the 3D
	/// segment alone, and the next adds an explicit audio path.
	/// </summary>
	public unsafe int PlaySegment(C3DSegment Segment, DMUS_SEGF dwFlags, long i64StartTime) => Call("PlaySegment", (nint)Segment.baseref(), dwFlags, i64StartTime);
	public unsafe int PlaySegment(ISegment Segment, IAudioPath Path, DMUS_SEGF dwFlags, long i64StartTime) => Call("PlaySegment", (nint)Segment.baseref(), (nint)Path.baseref(), dwFlags, i64StartTime);
}

public partial class CPortPerformance
{
	public unsafe CPortPerformance()
	{
		// InitPerformance sets the block up as a plain CPerformance, and the result is cast to
		// CPortPerformance, so @base and performancePtr hold the same address.
		@base = (directmidi.CPortPerformance*)NativeMethods.InitPerformance((directmidi.CPerformance*)NativeMethods.@new(16u));
		performancePtr = (directmidi.CPerformance*)@base;
	}

	private unsafe int Call(string method, params object[] args)
	{
		checkbase();
		return NativeMethods.Checked(NativeMethods.CallNative(@base, method, args), "CPortPerformance::" + method);
	}

	public unsafe int Initialize(CDirectMusic DMusic, object pDirectSound, IntPtr hWnd) => Call("Initialize", (nint)DMusic.baseref(), pDirectSound, hWnd);
	public unsafe int PlaySegment(ISegment Segment, DMUS_SEGF dwFlags, long i64StartTime) => Call("PlaySegment", (nint)Segment.baseref(), dwFlags, i64StartTime);
}

public partial class CDMusicException
{
	private static unsafe string SafeErrorToString(directmidi.CDMusicException* ex)
	{
		try
		{
			// The 32-bit value stored 1536 bytes into the native exception object is passed to
			// DXGetErrorString9W as an HRESULT, and the returned wide string is converted.
			return NativeMethods.WideToString(NativeMethods.DXGetErrorString9W(*(int*)((sbyte*)ex + 1536)));
		}
		catch (Exception)
		{
			// Any managed exception from the lookup or conversion becomes an empty string, so
			// building a message does not fail here.
			return "";
		}
	}

	private static unsafe string SafeGetErrorDescription(directmidi.CDMusicException* ex)
	{
		try
		{
			// Reads the same value as SafeErrorToString but asks DXGetErrorDescription9W for its
			// description.
			return NativeMethods.WideToString(NativeMethods.DXGetErrorDescription9W(*(int*)((sbyte*)ex + 1536)));
		}
		catch (Exception)
		{
			return "";
		}
	}
}

public partial class IReferenceClock
{
	public unsafe HR_DMUS AdviseTime(long rtBaseTime, long rtStreamTime, IntPtr hEvent, ref uint pdwAdviseCookie)
	{
		checkbase();
		// The cookie is made on the managed side from a counter shared with AdvisePeriodic, and
		// Interlocked.Increment keeps concurrent calls from getting the same value. After
		// int.MaxValue the counter wraps to int.MinValue, which the cast turns into 2147483648.
		pdwAdviseCookie = (uint)Interlocked.Increment(ref NativeMethods.AdviseCookie);
		// The cookie is set before the native call. The result is cast to HR_DMUS instead of going
		// through Checked, so a failure code comes back as the return value.
		return (HR_DMUS)NativeMethods.CallNative(@base, "AdviseTime", rtBaseTime, rtStreamTime, hEvent, pdwAdviseCookie);
	}

	public unsafe HR_DMUS AdvisePeriodic(long rtStartTime, long rtPeriodTime, IntPtr hSemaphore, ref uint pdwAdviseCookie)
	{
		checkbase();
		// Uses the same counter, so cookies stay distinct across both advise methods.
		pdwAdviseCookie = (uint)Interlocked.Increment(ref NativeMethods.AdviseCookie);
		return (HR_DMUS)NativeMethods.CallNative(@base, "AdvisePeriodic", rtStartTime, rtPeriodTime, hSemaphore, pdwAdviseCookie);
	}
}
