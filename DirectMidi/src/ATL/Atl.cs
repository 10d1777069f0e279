/*
 * Declares the native ATL classes as empty value types marked NativeCppClass, whose StructLayout
 * Size alone fixes how many bytes each occupies. They have no fields, so managed code sees only
 * their size. Changing a Size changes the space reserved wherever that type is embedded or
 * allocated, so each Size must equal the size of the native class.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace ATL;

/// <summary>
/// The native ATL types of the mixed assembly: opaque blocks whose sizes cover the offsets the
/// native helpers in NativeMethods read (32-bit layout).
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
public struct CComVariant {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
public struct CRegKey {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct CHandle {}
/// <summary>
/// The 4-byte types share a size but remain separate types, so a pointer to one cannot stand where
/// another is expected without a cast.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ComPointerA {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ComPointerB {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ComPointerBaseA {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ComPointerBaseB {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ComPointerStorage {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ComHolderU {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ComHolderUBase {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ComHolderV {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct ComHolderVBase {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct SegmentStateHolder {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct SegmentStateHolderBase {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
public struct CTrace {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CTraceCategory {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CTraceFileAndLineInfo {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct CAtlException {}
/// <summary>
/// C++ gives a class without data members a size of one byte, the size declared here.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
public struct CAtlReleaseManagedClassFactories {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
public struct CComCriticalSection {}
