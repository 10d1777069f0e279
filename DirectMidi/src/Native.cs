/*
 * Declares the native Win32, COM, DirectX, DirectMidi-wrapper and CRT types as opaque managed
 * structs so that pointers to them can be passed and offset into. None of them has fields. The
 * only thing that matters is the declared size, which must stay at least as large as the highest
 * offset the helper methods read or write through a pointer to that type. The two small enums and
 * the Progress.State values are the only members with meaning on the managed side: the helpers
 * compare against them and assign them when setting up or tearing down the runtime.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

/// <summary>
/// The Win32, COM and DirectX types of the mixed assembly, as the native code lays them out (32-bit):
/// opaque blocks whose sizes cover the offsets read through them.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
public struct _GUID {}
/// <summary>
/// Each COM interface and Win32 handle type is 4 bytes: a single 32-bit pointer slot.
/// ReleaseComPointer, AttachHandle and AttachRegKey read and write that slot as an int.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IUnknown {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct HMMIO__ {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct HKEY__ {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct HWND__ {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct HINSTANCE__ {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct HRSRC__ {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectMusicPerformance {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectMusicPerformance8 {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectMusicTool {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectMusicGraph {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IReferenceClock {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectMusicPort {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectMusicSegment {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectMusicSegmentState {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectSound8 {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectSoundFXGargle {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectSoundFXChorus {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectSoundFXFlanger {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectSoundFXEcho {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectSoundFXDistortion {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectSoundFXCompressor {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectSoundFXParamEq {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectSoundFXWavesReverb {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IDirectSoundFXI3DL2Reverb {}
/// <summary>
/// The DirectMusic message structs are sized as whole native records, because they are only ever
/// handled by pointer. _DMUS_PMSG (52 bytes) is the smallest, and each specialised message is
/// larger.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 52)]
public struct _DMUS_PMSG {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 60)]
public struct _DMUS_MIDI_PMSG {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 80)]
public struct _DMUS_NOTE_PMSG {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 88)]
public struct _DMUS_CURVE_PMSG {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 84)]
public struct _DMUS_NOTIFICATION_PMSG {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 60)]
public struct _DMUS_LYRIC_PMSG {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 60)]
public struct _DMUS_CHANNEL_PRIORITY_PMSG {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 64)]
public struct _DMUS_SYSEX_PMSG {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 64)]
public struct _DMUS_TEMPO_PMSG {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 60)]
public struct _DMUS_TIMESIG_PMSG {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 60)]
public struct _DMUS_PATCH_PMSG {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 60)]
public struct _DMUS_TRANSPOSE_PMSG {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 88)]
public struct _DMUS_WAVE_PMSG {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
public struct _DMUS_AUDIOPARAMS {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ToolHandle {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ReceiverHandle {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct NativeHandle {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ComBstr {}
/// <summary>
/// GetArrayEntry reads three ints in this 20-byte block: a selector at offset 0, the entry buffer
/// at 4 and the entry stride at 8.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 20)]
public struct CArrayList {}
/// <summary>
/// CloseWaveFile keeps its mmio handle at offset 4 in this 148-byte block and clears it after
/// closing.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 148)]
public struct CWaveFile {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct CSoundManager {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
public struct tagVARIANT {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 18)]
public struct tWAVEFORMATEX {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 72)]
public struct _MMIOINFO {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 20)]
public struct _MMCKINFO {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
public struct _SECURITY_ATTRIBUTES {}
/// <summary>
/// Eight bytes, one 64-bit value.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct _LARGE_INTEGER {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
public struct _s__ThrowInfo {}
/// <summary>
/// Twenty-four bytes, the 32-bit size of a Win32 critical section.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
public struct _RTL_CRITICAL_SECTION {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct _EXCEPTION_POINTERS {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 80)]
public struct EHExceptionRecord {}

/// <summary>
/// How a DXUtil array list keeps its entries: copies of the values, or the pointers given.
/// </summary>
public enum ArrayListType
{
	/// <summary>
	/// Stored as the list's kind.
	/// </summary>
	AL_VALUE = 1,
	AL_REFERENCE = 2
}

namespace DirectMidi
{
	/// <summary>
	/// ReleaseToolWrapperBase decrements a reference count at offset 24, the last 4-byte slot of
	/// these 28 bytes. When the count reaches zero it releases the block as a ToolWrapperHolder.
	/// </summary>
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 28)]
	public struct ToolWrapperBase {}
	/// <summary>
	/// An 8-byte view over the start of a ToolWrapperBase. ReleaseToolHandle receives it.
	/// </summary>
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
	public struct ToolWrapperHolder {}
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 28)]
	public struct CDirectMusicToolWrapper {}
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
	public struct ReceiverWrapperBase {}
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
	public struct CReceiverWrapper {}
}

namespace CrtImplementationDetails
{
	/// <summary>
	/// InitializeRuntime takes a pointer to this block and passes it to RegisterUnloadEvents.
	/// </summary>
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
	public struct LanguageSupport {}

	internal class Progress
	{
		/// <summary>
		/// Start-up sets InitState to Started and then Completed, and a failed start resets it to
		/// Nothing. HasShutdownStarted treats any ShutdownState other than Nothing as a shutdown in
		/// progress, and FinishProcessExit sets Completed once the exit list has run.
		/// </summary>
		public enum State
		{
			Nothing,
			Started,
			Completed
		}
	}

	/// <summary>
	/// Has no members here.
	/// </summary>
	internal class ThisModule
	{
	}
}
