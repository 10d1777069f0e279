/*
 * Declares the DirectMidi library's native classes as sized opaque structs, so that the helpers
 * can reach their fields by byte offset. Each size has to cover the offsets the helpers use. For
 * example, the exception's message, HRESULT and method name sit inside its 1800 bytes, and the
 * sample instrument's interface slot sits near the end of its 672 bytes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace directmidi;

/// <summary>
/// The native DirectMidi classes of the mixed assembly: opaque blocks whose sizes cover the offsets
/// read and written through them (32-bit layout: 4-byte pointer slots).
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
public struct CDirectMusic {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
public struct CMidiPort {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 64)]
public struct COutputPort {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 64)]
public struct CInputPort {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct CMasterClock {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 316)]
public struct INFOPORT {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 524)]
public struct INSTRUMENTINFO {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 280)]
public struct CLOCKINFO {}
/// <summary>
/// DestructInstrument releases the COM interface held at offset 8, not at the start.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
public struct CInstrument {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CCollection {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CDLSLoader {}
/// <summary>
/// Its interface sits in the first slot. ReleasePerformanceObject clears that slot, and the port
/// performance destructor reaches it through a cast to this type.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CPerformance {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
public struct CAPathPerformance {}
/// <summary>
/// DestructPortPerformance releases this object as a CPerformance, so the two must keep the
/// interface at the same offset, 0.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
public struct CPortPerformance {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CAudioPath {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 64)]
public struct CSegment {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 64)]
public struct C3DSegment {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct C3DBuffer {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct C3DListener {}
/// <summary>
/// FormatDMusicExceptionMessage uses three fixed places in these 1800 bytes. The message buffer
/// starts at 1024 and takes 256 wide characters, so it ends exactly where the HRESULT begins at
/// 1536. The method name is read from 1540 onward.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1800)]
public struct CDMusicException {}
/// <summary>
/// ReleaseSampleInstrumentObject releases the interface at offset 660, the last 12 bytes of the
/// 672-byte block.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 672)]
public struct CSampleInstrument
{
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 216)]
	public struct INSTRUMENT_DOWNLOAD {}
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 80)]
	public struct WAVE_DOWNLOAD {}
}
