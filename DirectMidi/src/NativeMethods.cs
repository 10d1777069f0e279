/*
 * Bridges managed code and a native DirectMusic and DirectSound layer. It reads and writes native
 * structures through raw pointer offsets, forwards calls to unmanaged entry points, and keeps
 * managed callback targets behind GCHandles stored inside those structures. Lookup methods map
 * managed FX interface types and parameter GUIDs onto native IIDs and expected payload types. Tool
 * wrappers pull the managed target out of its handle and turn any exception into a fixed failure
 * HRESULT. Two circular linked lists and a ushort buffer keep a sentinel head, a count and
 * begin/end/capacity pointers, which the clear and release routines reset together. Module startup
 * and shutdown share the static State and count fields, a reference-counted lock object and
 * encoded at-exit tables; defining DEBUG keeps the Debug.Assert checks in that code active.
 */
#define DEBUG
using System;
using std;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Reflection;

internal partial class NativeMethods
{
	/// <summary>
	/// OnProcessExit atomically swaps this from 0 to 1, so its exit work runs at most once until
	/// ResetInitCount puts 0 back. FixedAddressValueType keeps each of these statics at one
	/// address, so a native pointer taken to it stays valid.
	/// </summary>
	[FixedAddressValueType]
	internal static int InitCount;

	/// <summary>
	/// ResetInitState sets this back to Nothing.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State InitState;

	/// <summary>
	/// ResetExitRequested sets this back to false.
	/// </summary>
	[FixedAddressValueType]
	internal static bool ExitRequested;

	/// <summary>
	/// ThisCall binding: p0 is the native object the member acts on, here the string being appended
	/// to, and p1 is the string appended.
	/// </summary>
	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.NarrowString* StringAppend(std.NarrowString* p0, std.NarrowString* p1);

	/// <summary>
	/// ResetShutdownState sets this back to Nothing.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State ShutdownState;

	/// <summary>
	/// OnProcessExit returns without doing anything while this is zero. ResetExitCount sets it to
	/// 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitCount;

	/// <summary>
	/// ResetLoadState sets this back to Nothing; UnloadState below is reset the same way by
	/// ResetUnloadState.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State LoadState;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State UnloadState;

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void ReleaseString(std.NarrowString* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe sbyte* GetStringData(std.NarrowString* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe NativeValueC* IterAssign(NativeValueC* p0, NativeValueC* p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe NativeValueA* IterCopy(NativeValueA* p0, NativeValueA* p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe NativeValueB* IterMove(NativeValueB* p0, NativeValueB* p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* AllocateMemory(uint p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static int __CxxQueryExceptionSize();

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int __CxxDetectRethrow(void* p0);

	/// <summary>
	/// Called by DestroyComCriticalSection with the ATL object pointer cast directly, so the
	/// critical section must be the first member of that object.
	/// </summary>
	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

	/// <summary>
	/// Supplies the byte length that CopyComBstr passes to SysAllocStringByteLen, so a copy keeps
	/// the exact length instead of stopping at the first zero character.
	/// </summary>
	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint SysStringByteLen(char* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void delete(void* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void ReleaseObject(void* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe char* SysAllocStringByteLen(sbyte* p0, uint p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	/// <summary>
	/// Used by CopyVariant; the HRESULT it returns decides whether SetVariant raises an ATL
	/// exception.
	/// </summary>
	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

	[DllImport("<Unknown>", PreserveSig = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void AtlTraceVU(uint p0, sbyte* p1, int p2, 
		uint p3, uint p4, char* p5, sbyte* p6);

	[DllImport("<Unknown>", PreserveSig = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* AllocateHeapBlock(uint p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std._Lockit* LockRuntime(std._Lockit* p0, int p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void UnlockRuntime(std._Lockit* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.exception* ExceptionAssign(std.exception* p0, 
		std.exception* p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void ExceptionDestroy(std.exception* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void MemoryCopyChars(char* p0, char* p1, uint p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* MemoryCopy(void* p0, void* p1, uint p2);

	/// <summary>
	/// Used on the shared wrapper reference count; InterlockedIncrement below pairs with it and
	/// both return the updated value.
	/// </summary>
	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int InterlockedDecrement(int* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int InterlockedIncrement(int* p0);

	/// <summary>
	/// Byte comparison used by IsEqualGUID over 16 bytes and by ArrayListContains over one entry's
	/// width.
	/// </summary>
	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int memcmp(void* p0, void* p1, uint p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int CoCreateInstance(_GUID* p0, IUnknown* p1, uint p2, 
		_GUID* p3, void** p4);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.WideString* StringInit(std.WideString* p0, std.WideString._Has_debug_it p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.WideString* StringInitFromChars(std.WideString* p0, char* p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void StringDestroy(std.WideString* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.WideString* StringAssign(std.WideString* p0, std.WideString* p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe char* StringData(std.WideString* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe char* CopyWideString(char* p0, char* p1);

	/// <summary>
	/// InitDirectMusic calls this with null before it sets up any other field.
	/// </summary>
	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int CoInitialize(void* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void CoUninitialize();

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* memset(void* p0, int p1, uint p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint wcslen(char* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint SizeofResource(HINSTANCE__* p0, HRSRC__* p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* LoadResource(HINSTANCE__* p0, HRSRC__* p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe HRSRC__* FindResourceW(HINSTANCE__* p0, char* p1, 
		char* p2);

	[DllImport("<Unknown>", PreserveSig = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe char* DXGetErrorDescription9W(int p0);

	[DllImport("<Unknown>", PreserveSig = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe char* DXGetErrorString9W(int p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe char* wcscat(char* p0, char* p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std._Container_base_secure* ContainerBaseInit(std._Container_base_secure* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void ContainerBaseDestroy(std._Container_base_secure* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void ContainerBaseRelease(std._Container_base_secure* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.NarrowString* StringAppendNarrow(std.NarrowString* p0, sbyte* p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int CloseHandle(void* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint WaitForMultipleObjects(uint p0, void** p1, int p2, 
		uint p3);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* CreateEventW(_SECURITY_ATTRIBUTES* p0, int p1, 
		int p2, char* p3);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int SetThreadPriority(void* p0, int p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int SetEvent(void* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint WaitForSingleObject(void* p0, uint p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void _invalid_parameter(char* p0, char* p1, char* p2, 
		uint p3, uint p4);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.exception* ExceptionAssignMessage(std.exception* p0, sbyte** p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.ThisCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.exception* ExceptionCopy(std.exception* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int memmove_s(void* p0, uint p1, void* p2, uint p3);

	/// <summary>
	/// Base-10 logarithm used by ConvertVoltageToCentibels on the ratio of two voltages.
	/// </summary>
	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static double Log10(double p0);

	/// <summary>
	/// Natural logarithm; the cents conversions divide by Log(2.0) to turn it into a base-2
	/// logarithm.
	/// </summary>
	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static double Log(double p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint mmioGetInfo(HMMIO__* p0, _MMIOINFO* p1, uint p2);

	[DllImport("<Unknown>", PreserveSig = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int DXTraceW(sbyte* p0, uint p1, int p2, char* p3, 
		int p4);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int mmioSeek(HMMIO__* p0, int p1, int p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* LockResource(void* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint mmioDescend(HMMIO__* p0, _MMCKINFO* p1, 
		_MMCKINFO* p2, uint p3);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint mmioSetInfo(HMMIO__* p0, _MMIOINFO* p1, uint p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static int NextRandom();

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int DirectSoundCreate8(_GUID* p0, IDirectSound8** p1, 
		IUnknown* p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint mmioAscend(HMMIO__* p0, _MMCKINFO* p1, uint p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint mmioAdvance(HMMIO__* p0, _MMIOINFO* p1, uint p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint mmioClose(HMMIO__* p0, uint p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void Sleep(uint p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint mmioCreateChunk(HMMIO__* p0, _MMCKINFO* p1, 
		uint p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe HMMIO__* mmioOpenW(char* p0, _MMIOINFO* p1, uint p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int mmioWrite(HMMIO__* p0, sbyte* p1, int p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int mmioRead(HMMIO__* p0, sbyte* p1, int p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe char* lstrcpyW(char* p0, char* p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int RegSetValueExW(HKEY__* p0, char* p1, uint p2, 
		uint p3, byte* p4, uint p5);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int RegCloseKey(HKEY__* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int QueryPerformanceFrequency(_LARGE_INTEGER* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe char* lstrcatW(char* p0, char* p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int RegOpenKeyExW(HKEY__* p0, char* p1, uint p2, 
		uint p3, HKEY__** p4);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int lstrlenW(char* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, 
		int p3, char* p4, int p5);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* CreateFileW(char* p0, uint p1, uint p2, 
		_SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint GetModuleFileNameW(HINSTANCE__* p0, char* p1, 
		uint p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe char* FindWideChar(char* p0, 
		[MarshalAs(UnmanagedType.U2)] char p1);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint GetFileAttributesW(char* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe char* CopyWideStrN(char* p0, char* p1, int p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe HINSTANCE__* LoadLibraryW(char* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static uint timeGetTime();

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int RegQueryValueExW(HKEY__* p0, char* p1, uint* p2, 
		uint* p3, byte* p4, uint* p5);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, 
		int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe char* CopyWideStrCount(char* p0, char* p1, uint p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int QueryPerformanceCounter(_LARGE_INTEGER* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int MessageBoxW(HWND__* p0, char* p1, char* p2, 
		uint p3);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int FreeLibrary(HINSTANCE__* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* memmove(void* p0, void* p1, uint p2);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.StdCall, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint GetFullPathNameW(char* p0, uint p1, char* p2, 
		char** p3);

	[DllImport("<Unknown>", PreserveSig = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* _getFiberPtrId();

	/// <summary>
	/// Capacity of the app-domain at-exit table, counted in 4-byte function-pointer slots;
	/// _initatexit_app_domain starts it at 32 to match its 128-byte block.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Holds the start of the app-domain at-exit table in the form produced by _encode_pointer, so
	/// the value must go through _decode_pointer before it is dereferenced.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Encoded one-past-last filled slot of the same table; equal to the begin value while the
	/// table is empty.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void _amsg_exit(int p0);

	[DllImport("<Unknown>", PreserveSig = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void __security_init_cookie();

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void ReportErrorWithException(string _Str, Exception inner);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void ReportError(string _Str);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void ClearErrorState();

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void ChainExceptions(Exception _Message, Exception _Inner);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void RegisterUnloadHandler(EventHandler method);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void _cexit();

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void terminate();

	/// <summary>
	/// Raw GCHandle value for the lock object. GetStoredObject rebuilds a GCHandle from it when
	/// non-null, and SetStoredObject clears it before storing a new object.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* StoredObjectHandle;

	/// <summary>
	/// Counts AcquireInitLock calls that have not been matched by ReleaseInitLock; when it drops to
	/// zero the lock object is destroyed.
	/// </summary>
	[FixedAddressValueType]
	internal static int LockRefCount;

	/// <summary>
	/// The at-exit table pointers are stored only in this encoded form and decoded again each time
	/// _atexit_helper uses them.
	/// </summary>
	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* _encode_pointer(void* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* _decode_pointer(void* p0);

	[DllImport("<Unknown>", CallingConvention = CallingConvention.Cdecl, 
		SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* _encoded_null();

	/// <summary>
	/// Zeroes both 4-byte fields before IteratorAdopt so the new iterator starts unattached and
	/// then takes over _Right's link. Returning h lets the copy-construct chains below forward the
	/// same pointer.
	/// </summary>
	[SpecialName]
	internal unsafe static std._Iterator_base* IteratorInitFrom(std._Iterator_base* h, 
		std._Iterator_base* _Right)
	{
		*(int*)h = 0;
		*(int*)((nint)h + 4) = 0;
		IteratorAdopt(h, _Right);
		return h;
	}

	internal unsafe static sbyte* LogicErrorMessage(std.logic_error* h)
	{
		// The message string object sits 12 bytes into the exception object. RuntimeErrorMessage
		// reads the same offset, so both exception layouts must keep the string there.
		return GetStringData((std.NarrowString*)((nint)h + 12));
	}

	internal unsafe static sbyte* RuntimeErrorMessage(std.runtime_error* h)
	{
		return GetStringData((std.NarrowString*)((nint)h + 12));
	}

	internal unsafe static void TraceWithLocation(ATL.CTrace* h, sbyte* pszFileName, int nLine, 
		uint dwCategory, uint nLevel, char* pszFmt, sbyte* args)
	{
		// The 32-bit value at offset 4 of the trace object is passed as AtlTraceVU's first
		// argument; file, line, category, level, format and argument list go through unchanged.
		AtlTraceVU((uint)(*(int*)((nint)h + 4)), pszFileName, nLine, dwCategory, nLevel, 
			pszFmt, args);
	}

	/// <summary>
	/// The file name pointer goes at offset 0 and the line number at offset 4; the object keeps the
	/// caller's pointer, so the file name string must outlive it.
	/// </summary>
	internal unsafe static ATL.CTraceFileAndLineInfo* InitFileAndLineInfo(
		ATL.CTraceFileAndLineInfo* h, sbyte* pszFileName, int nLineNo)
	{
		*(sbyte**)h = pszFileName;
		*(int*)((nint)h + 4) = nLineNo;
		return h;
	}

	internal unsafe static uint GetTraceCategoryValue(ATL.CTraceCategory* h)
	{
		return (uint)(*(int*)h);
	}

	/// <summary>
	/// The HRESULT is the object's only stored field, at offset 0.
	/// </summary>
	internal unsafe static ATL.CAtlException* InitAtlException(ATL.CAtlException* h, int hr)
	{
		*(int*)h = hr;
		return h;
	}

	/// <summary>
	/// Always returns 0 whatever DeleteCriticalSection does, because DeleteCriticalSection itself
	/// returns nothing.
	/// </summary>
	internal unsafe static int DestroyComCriticalSection(ATL.CComCriticalSection* h)
	{
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)h);
		return 0;
	}

	[SpecialName]
	internal unsafe static ATL.ComPointerA* AssignComPointerA(ATL.ComPointerA* h, ATL.ComPointerA* lp)
	{
		// Reads the interface pointer stored at the start of lp and hands it to AssignComPointer
		// for h's base part, so the assignment goes through that helper instead of copying raw
		// bytes.
		AssignComPointer((ATL.ComPointerBaseA*)h, *(IUnknown**)lp);
		return h;
	}

	[SpecialName]
	internal unsafe static ATL.ComPointerB* AssignComPointerB(ATL.ComPointerB* h, ATL.ComPointerB* lp)
	{
		// Same pattern as AssignComPointerA, routed through AssignComPointerBaseB and from there
		// to SetComPointer.
		AssignComPointerBaseB((ATL.ComPointerBaseB*)h, *(IUnknown**)lp);
		return h;
	}

	internal unsafe static void ReleaseComPointerBaseB(ATL.ComPointerBaseB* h)
	{
		// CComPtr-style B pointers share the storage layout that ReleaseComPointer expects, so the
		// cast reaches the same interface field.
		ReleaseComPointer((ATL.ComPointerStorage*)h);
	}

	[SpecialName]
	internal unsafe static ComBstr* AssignComBstr(ComBstr* h, ComBstr* src)
	{
		*(char**)h = CopyComBstr(src);
		// A non-empty source that produced an empty copy means the allocation returned null, so an
		// ATL exception with a fixed HRESULT is raised. An empty source legitimately yields an
		// empty copy and is not treated as an error.
		if (!IsComBstrEmpty(src) && IsComBstrEmpty(h))
		{
			ThrowAtlException(-2147024882);
		}
		return h;
	}

	/// <summary>
	/// Copies by the byte length from SysStringByteLen instead of scanning for a terminator, so
	/// strings with embedded zero characters survive. An empty source returns null rather than a
	/// newly allocated empty string.
	/// </summary>
	internal unsafe static char* CopyComBstr(ComBstr* h)
	{
		char* s;
		if (IsComBstrEmpty(h))
		{
			s = null;
		}
		else if (*(int*)h != 0)
		{
			s = SysAllocStringByteLen((sbyte*)*(char**)h, SysStringByteLen(*(char**)h));
		}
		else
		{
			s = SysAllocStringByteLen(null, 0u);
		}
		return s;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsComBstrEmpty(ComBstr* h)
	{
		int t;
		if (*(int*)h == 0)
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	[SpecialName]
	internal unsafe static ATL.CComVariant* AssignComVariant(ATL.CComVariant* h, 
		ATL.CComVariant* varSrc)
	{
		*(short*)h = 0;
		// vt is set to 0 just before this call so VariantCopy sees an empty destination and has
		// nothing to clear in memory that was never initialised.
		SetVariant(h, (tagVARIANT*)varSrc);
		return h;
	}

	internal unsafe static int CopyVariant(ATL.CComVariant* h, tagVARIANT* pSrc)
	{
		// Returns VariantCopy's HRESULT unchanged; SetVariant treats any negative value as
		// failure.
		return VariantCopy((tagVARIANT*)h, pSrc);
	}

	internal unsafe static void SetVariant(ATL.CComVariant* h, tagVARIANT* pSrc)
	{
		var s = CopyVariant(h, pSrc);
		// On failure the destination gets type code 10 and the failing HRESULT at offset 8 before
		// the ATL exception is thrown, so the object is left holding a defined value rather than a
		// half-copied one.
		if (s < 0)
		{
			*(short*)h = 10;
			*(int*)((nint)h + 8) = s;
			ThrowAtlException(s);
		}
	}

	[SpecialName]
	internal unsafe static ATL.CHandle* MoveHandle(ATL.CHandle* s, ATL.CHandle* h)
	{
		*(int*)s = 0;
		// The destination is zeroed before AttachHandle so there is no earlier handle for it to
		// deal with. The source is detached, so exactly one object owns the handle afterwards and
		// the source holds 0.
		AttachHandle(s, DetachHandle(h));
		return s;
	}

	/// <summary>
	/// Returns the stored handle and clears the field, so the caller becomes responsible for
	/// closing it.
	/// </summary>
	internal unsafe static void* DetachHandle(ATL.CHandle* h)
	{
		var t = *(void**)h;
		*(int*)h = 0;
		return t;
	}

	internal unsafe static ATL.CAtlReleaseManagedClassFactories* ReturnFactories(
		ATL.CAtlReleaseManagedClassFactories* h)
	{
		// Returns its argument unchanged; no field is touched.
		return h;
	}

	[SpecialName]
	internal unsafe static ATL.CRegKey* MoveRegKey(ATL.CRegKey* h, ATL.CRegKey* key)
	{
		*(int*)h = 0;
		*(int*)((nint)h + 4) = *(int*)((nint)key + 4);
		// The second field is copied before detaching because DetachRegKey zeroes both fields of
		// the source.
		AttachRegKey(h, DetachRegKey(key));
		return h;
	}

	/// <summary>
	/// Clears both the key handle and the second field, leaving the source as a fresh empty key;
	/// the returned handle now belongs to the caller.
	/// </summary>
	internal unsafe static HKEY__* DetachRegKey(ATL.CRegKey* h)
	{
		var t = *(HKEY__**)h;
		*(int*)h = 0;
		*(int*)((nint)h + 4) = 0;
		return t;
	}

	internal unsafe static string WideToString(char* str)
	{
		// Reads UTF-16 units up to the first zero character; a null pointer gives an empty string.
		return new string(str);
	}

	internal unsafe static Guid ToSystemGuid(_GUID* guid)
	{
		// Follows the 16-byte GUID layout: a 4-byte value, two 2-byte values, then eight single
		// bytes, each read in native byte order.
		return new Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4),
			*(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8),
			*(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11),
			*(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14),
			*(byte*)((nint)guid + 15));
	}

	/// <summary>
	/// Runs the teardown first and frees the memory only when bit 0 of s is set. With s = 0, for an
	/// object living in storage owned elsewhere, only the teardown runs. The pointer is returned
	/// either way, even when it no longer points to live memory.
	/// </summary>
	internal unsafe static void* DeleteAudioPathPerformance(directmidi.CAPathPerformance* h, uint s)
	{
		DestructAudioPathPerformance(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// Same flag rule as DeleteAudioPathPerformance, with DestructPortPerformance as the teardown.
	/// </summary>
	internal unsafe static void* DeletePortPerformance(directmidi.CPortPerformance* h, uint s)
	{
		DestructPortPerformance(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// Uses ReleaseAudioPath as its teardown; bit 0 of s again decides whether the block is freed.
	/// </summary>
	internal unsafe static void* DeleteAudioPath(directmidi.CAudioPath* h, uint s)
	{
		ReleaseAudioPath(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// DestructSegment runs before any freeing, so the segment's own resources are released while
	/// its memory is still valid.
	/// </summary>
	internal unsafe static void* DeleteSegment(directmidi.CSegment* h, uint s)
	{
		DestructSegment(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// Destruct3DSegment is the teardown; with s = 1 the block is freed as well, with s = 0 it is
	/// not.
	/// </summary>
	internal unsafe static void* Delete3DSegment(directmidi.C3DSegment* h, uint s)
	{
		Destruct3DSegment(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	internal unsafe static void ReleaseHandleWrapper(DirectMidi.ReceiverWrapperBase* h)
	{
		// The GC handle lives 4 bytes into the wrapper, after its first field; FreeGcHandle frees
		// it and zeroes that slot.
		FreeGcHandle((ReceiverHandle*)((nint)h + 4));
	}

	/// <summary>
	/// Matches with Type.Equals, so a subclass of one of these wrapper types is rejected with the
	/// same ArgumentException. WrapInterface tests the same nine types, so a new FX type needs an
	/// entry in both methods.
	/// </summary>
	internal static _GUID GetInterfaceGuid(Type t)
	{
		_GUID h;
		if (t.Equals(typeof(DirectMidi.IDirectSoundFXGargle)))
		{
			h = IID_IDirectSoundFXGargle;
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXChorus)))
		{
			h = IID_IDirectSoundFXChorus;
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXFlanger)))
		{
			h = IID_IDirectSoundFXFlanger;
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXEcho)))
		{
			h = IID_IDirectSoundFXEcho;
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXDistortion)))
		{
			h = IID_IDirectSoundFXDistortion;
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXCompressor)))
		{
			h = IID_IDirectSoundFXCompressor;
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXParamEq)))
		{
			h = IID_IDirectSoundFXParamEq;
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXWavesReverb)))
		{
			h = IID_IDirectSoundFXWavesReverb;
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXI3DL2Reverb)))
		{
			h = IID_IDirectSoundFXI3DL2Reverb;
		}
		else
		{
			throw new ArgumentException(string.Format(
				"Type {0} can't be retrieved by GetObjectInPath", t.ToString()));
		}
		return h;
	}

	/// <summary>
	/// Wraps a raw interface pointer, fetched with the IID from GetInterfaceGuid, in the managed
	/// type that was asked for. Each branch passes false as the wrapper's second constructor
	/// argument, and a type that is not listed throws before any wrapper is made.
	/// </summary>
	internal unsafe static object WrapInterface(Type t, void* iface)
	{
		object h;
		if (t.Equals(typeof(DirectMidi.IDirectSoundFXGargle)))
		{
			h = new DirectMidi.IDirectSoundFXGargle((IDirectSoundFXGargle*)iface, false);
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXChorus)))
		{
			h = new DirectMidi.IDirectSoundFXChorus((IDirectSoundFXChorus*)iface, false);
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXFlanger)))
		{
			h = new DirectMidi.IDirectSoundFXFlanger((IDirectSoundFXFlanger*)iface, false);
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXEcho)))
		{
			h = new DirectMidi.IDirectSoundFXEcho((IDirectSoundFXEcho*)iface, false);
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXDistortion)))
		{
			h = new DirectMidi.IDirectSoundFXDistortion((IDirectSoundFXDistortion*)iface, false);
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXCompressor)))
		{
			h = new DirectMidi.IDirectSoundFXCompressor((IDirectSoundFXCompressor*)iface, false);
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXParamEq)))
		{
			h = new DirectMidi.IDirectSoundFXParamEq((IDirectSoundFXParamEq*)iface, false);
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXWavesReverb)))
		{
			h = new DirectMidi.IDirectSoundFXWavesReverb((IDirectSoundFXWavesReverb*)iface, false);
		}
		else if (t.Equals(typeof(DirectMidi.IDirectSoundFXI3DL2Reverb)))
		{
			h = new DirectMidi.IDirectSoundFXI3DL2Reverb((IDirectSoundFXI3DL2Reverb*)iface, false);
		}
		else
		{
			throw new ArgumentException(string.Format(
				"Type {0} can't be retrieved by GetObjectInPath", t.ToString()));
		}
		return h;
	}

	/// <summary>
	/// Hands the raw pointer to SetComPointer on the shared storage layout and returns h so the
	/// call can chain.
	/// </summary>
	internal unsafe static ATL.ComPointerBaseB* AssignComPointerBaseB(ATL.ComPointerBaseB* h, IUnknown* lp)
	{
		SetComPointer((ATL.ComPointerStorage*)h, lp);
		return h;
	}

	/// <summary>
	/// Rebuilds the GCHandle from the 32-bit value kept in the native field, frees it and zeroes
	/// the field. Called again on an already zeroed field, the cast from IntPtr.Zero throws
	/// InvalidOperationException, so it must run once per AllocateGcHandle.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeGcHandle(ReceiverHandle* h)
	{
		var s = new IntPtr(*(int*)h);
		var t = (GCHandle)s;
		t.Free();
		*(int*)h = 0;
	}

	/// <summary>
	/// ReleaseBuffer3D is the teardown; bit 0 of s controls the free.
	/// </summary>
	internal unsafe static void* Delete3DBuffer(directmidi.C3DBuffer* h, uint s)
	{
		ReleaseBuffer3D(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// ReleaseListener3D is the teardown; bit 0 of s controls the free.
	/// </summary>
	internal unsafe static void* Delete3DListener(directmidi.C3DListener* h, uint s)
	{
		ReleaseListener3D(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// DestructInstrument runs first, then the memory is freed only when bit 0 of s is set.
	/// </summary>
	internal unsafe static void* DeleteInstrument(directmidi.CInstrument* h, uint s)
	{
		DestructInstrument(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// DestructCollection runs first, then the memory is freed only when bit 0 of s is set.
	/// </summary>
	internal unsafe static void* DeleteCollection(directmidi.CCollection* h, uint s)
	{
		DestructCollection(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// DestructDlsLoader runs first, then the memory is freed only when bit 0 of s is set.
	/// </summary>
	internal unsafe static void* DeleteDlsLoader(directmidi.CDLSLoader* h, uint s)
	{
		DestructDlsLoader(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// ReleaseReceiverWrapper frees the GC handle before the memory can be deleted, so the managed
	/// receiver is no longer kept alive by this native object.
	/// </summary>
	internal unsafe static void* DeleteReceiverWrapper(DirectMidi.CReceiverWrapper* h, uint s)
	{
		ReleaseReceiverWrapper(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// DestructInputPort runs first, then the memory is freed only when bit 0 of s is set.
	/// </summary>
	internal unsafe static void* DeleteInputPort(directmidi.CInputPort* h, uint s)
	{
		DestructInputPort(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// DestructOutputPort runs first, then the memory is freed only when bit 0 of s is set.
	/// </summary>
	internal unsafe static void* DeleteOutputPort(directmidi.COutputPort* h, uint s)
	{
		DestructOutputPort(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// DestructDirectMusic runs first, then the memory is freed only when bit 0 of s is set.
	/// </summary>
	internal unsafe static void* DeleteDirectMusic(directmidi.CDirectMusic* h, uint s)
	{
		DestructDirectMusic(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// ReleaseSampleInstrument runs first, then the memory is freed only when bit 0 of s is set.
	/// </summary>
	internal unsafe static void* DeleteSampleInstrument(directmidi.CSampleInstrument* h, uint s)
	{
		ReleaseSampleInstrument(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// ReleaseMasterClock runs first, then the memory is freed only when bit 0 of s is set.
	/// </summary>
	internal unsafe static void* DeleteMasterClock(directmidi.CMasterClock* h, uint s)
	{
		ReleaseMasterClock(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	internal unsafe static void ReleaseReceiverWrapper(DirectMidi.CReceiverWrapper* h)
	{
		// CReceiverWrapper starts with the ReceiverWrapperBase layout, so the cast reaches the
		// same handle slot at offset 4.
		ReleaseHandleWrapper((DirectMidi.ReceiverWrapperBase*)h);
	}

	/// <summary>
	/// Allocates a normal GCHandle with no target, so the native object owns a slot before the
	/// managed receiver is attached. SetGcHandleTarget fills it later and FreeGcHandle releases it;
	/// while a target is set, the handle keeps that object reachable for the collector.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ReceiverHandle* AllocateGcHandle(ReceiverHandle* h)
	{
		var s = (IntPtr)GCHandle.Alloc(null);
		*(void**)h = s.ToPointer();
		return h;
	}

	[DebuggerStepThrough]
	internal unsafe static ReceiverHandle* SetGcHandleTarget(ReceiverHandle* h, DirectMidi.CReceiver t)
	{
		var x = new IntPtr(*(int*)h);
		var y = (GCHandle)x;
		y.Target = t;
		return h;
	}

	/// <summary>
	/// Maps a parameter GUID to the managed type its data must have. typeof(void) marks GUIDs that
	/// carry no data, which CheckParamType then requires to be passed as null. For example
	/// TempoParam expects DMUS_TEMPO_PARAM and SeedVariations expects int; any other GUID throws.
	/// </summary>
	internal static Type GetParamType(Guid rguidType)
	{
		Type h;
		if (rguidType.Equals(DirectMidi.ParamGUID.Clear_All_Bands))
		{
			h = typeof(void);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.CommandParam))
		{
			h = typeof(DirectMidi.DMUS_COMMAND_PARAM);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.CommandParam2))
		{
			h = typeof(DirectMidi.DMUS_COMMAND_PARAM_2);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.CommandParamNext))
		{
			// CommandParamNext uses the same payload type as CommandParam2.
			h = typeof(DirectMidi.DMUS_COMMAND_PARAM_2);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.Disable_Auto_Download))
		{
			h = typeof(void);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.DisableTempo))
		{
			h = typeof(void);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.DisableTimeSig))
		{
			h = typeof(void);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.Enable_Auto_Download))
		{
			h = typeof(void);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.EnableTempo))
		{
			h = typeof(void);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.EnableTimeSig))
		{
			h = typeof(void);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.MuteParam))
		{
			h = typeof(DirectMidi.DMUS_MUTE_PARAM);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.Play_Marker))
		{
			h = typeof(DirectMidi.DMUS_PLAY_MARKER_PARAM);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.RhythmParam))
		{
			h = typeof(DirectMidi.DMUS_RHYTHM_PARAM);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.SeedVariations))
		{
			h = typeof(int);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.StandardMIDIFile))
		{
			h = typeof(void);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.TempoParam))
		{
			h = typeof(DirectMidi.DMUS_TEMPO_PARAM);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.TimeSignature))
		{
			h = typeof(DirectMidi.DMUS_TIMESIGNATURE);
		}
		else if (rguidType.Equals(DirectMidi.ParamGUID.Valid_Start_Time))
		{
			h = typeof(DirectMidi.DMUS_VALID_START_PARAM);
		}
		else
		{
			throw new ArgumentException(string.Format(
				"Guid {0} is not currently supported", rguidType));
		}
		return h;
	}

	/// <summary>
	/// Gives three outcomes: a void type requires null, any other type rejects null, and the
	/// runtime type must equal paramType exactly. Derived types and boxed integers of another width
	/// therefore fail; for SeedVariations, which expects int, a boxed long throws.
	/// </summary>
	internal static void CheckParamType(Type paramType, object param)
	{
		if (paramType.Equals(typeof(void)))
		{
			if (param != null)
			{
				// The message has no placeholders, so the empty array only fills the format
				// arguments.
				var array = new object[0];
				throw new ArgumentException(string.Format(
					"Void parameter expected; null needs to be passed", array));
			}
		}
		else if (param == null)
		{
			throw new ArgumentException(string.Format(
				"Parameter type {0} expected; null passed", paramType.FullName));
		}
		else if (!param.GetType().Equals(paramType))
		{
			throw new ArgumentException(string.Format(
				"Passed parameter type {0}; expected {1}", param.GetType().FullName, 
				paramType.FullName));
		}
	}

	/// <summary>
	/// Always throws; the void* return type is never produced.
	/// </summary>
	internal unsafe static void* UnsupportedParamType(Type paramType, object param)
	{
		throw new ArgumentException(string.Format(
			"Type {0} is not currently supported", paramType.FullName));
	}

	/// <summary>
	/// Compares all 16 bytes with memcmp and reports equality as 1 or 0 in an int, so callers can
	/// treat the result like a native BOOL.
	/// </summary>
	internal unsafe static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
	{
		int s;
		if (memcmp(rguid1, rguid2, 16u) == 0)
		{
			s = 1;
		}
		else
		{
			s = 0;
		}
		return s;
	}

	internal unsafe static int GuidsEqual(_GUID* guidOne, _GUID* guidOther)
	{
		// Forwards unchanged; both pointers must address full 16-byte GUIDs.
		return IsEqualGUID(guidOne, guidOther);
	}

	internal unsafe static IUnknown* AsUnknown(IUnknown* h)
	{
		// Returns its argument unchanged; it acts only as a typed view of the pointer.
		return h;
	}

	internal unsafe static void ReleaseToolWrapper(DirectMidi.CDirectMusicToolWrapper* h)
	{
		// The tool wrapper starts with the ToolWrapperBase layout, so the cast reaches its base
		// release logic.
		ReleaseToolWrapperBase((DirectMidi.ToolWrapperBase*)h);
	}

	/// <summary>
	/// The managed tool sits behind a GCHandle 4 bytes into the wrapper. Any managed exception is
	/// caught and replaced by a fixed negative HRESULT, so no exception reaches the native caller.
	/// The graph is wrapped with true as the second constructor argument.
	/// </summary>
	internal unsafe static int InitTool(DirectMidi.CDirectMusicToolWrapper* h, 
		IDirectMusicGraph* pGraph)
	{
		int s;
		try
		{
			s = (int)GetToolFromHandle((ToolHandle*)((nint)h + 4)).Init(
				new DirectMidi.IDirectMusicGraph(pGraph, true));
		}
		catch (Exception)
		{
			s = -2147418113;
		}
		return s;
	}

	/// <summary>
	/// The delivery type is written through the pointer only when the managed call returns
	/// normally; after an exception the pointer is left untouched and only the failure code comes
	/// back.
	/// </summary>
	internal unsafe static int GetToolDeliveryType(DirectMidi.CDirectMusicToolWrapper* h, 
		uint* pdwDeliveryType)
	{
		int s;
		try
		{
			int x;
			DirectMidi.DMUS_PMSGF_TOOL y;
			x = (int)GetToolFromHandle((ToolHandle*)((nint)h + 4)).GetMsgDeliveryType(out y);
			*(int*)pdwDeliveryType = (int)(uint)y;
			s = x;
		}
		catch (Exception)
		{
			s = -2147418113;
		}
		return s;
	}

	/// <summary>
	/// Same rule as GetToolDeliveryType: the element count reaches pdwNumElements only on a normal
	/// return, and its raw bits are copied unchanged.
	/// </summary>
	internal unsafe static int GetToolMediaTypeCount(DirectMidi.CDirectMusicToolWrapper* h, 
		uint* pdwNumElements)
	{
		int s;
		try
		{
			int x;
			uint y;
			x = (int)GetToolFromHandle((ToolHandle*)((nint)h + 4)).GetMediaTypeArraySize(out y);
			*(int*)pdwNumElements = (int)y;
			s = x;
		}
		catch (Exception)
		{
			s = -2147418113;
		}
		return s;
	}

	/// <summary>
	/// The native message is turned into a managed DMUS_PMSG through FromPMSG before the call, and
	/// the tool's result is cast straight to the HRESULT the native side expects.
	/// </summary>
	internal unsafe static int ProcessToolMessage(DirectMidi.CDirectMusicToolWrapper* h, 
		IDirectMusicPerformance* pPerf, _DMUS_PMSG* pPMSG)
	{
		int s;
		try
		{
			s = (int)GetToolFromHandle((ToolHandle*)((nint)h + 4)).ProcessPMsg(
				new DirectMidi.IDirectMusicPerformance(pPerf, true), 
				DirectMidi.DMUS_PMSG.FromPMSG(pPMSG));
		}
		catch (Exception)
		{
			s = -2147418113;
		}
		return s;
	}

	/// <summary>
	/// The flush time is passed through unchanged; exceptions map to the same fixed failure code as
	/// the other tool callbacks.
	/// </summary>
	internal unsafe static int FlushToolMessage(DirectMidi.CDirectMusicToolWrapper* h, 
		IDirectMusicPerformance* pPerf, _DMUS_PMSG* pPMSG, long rtTime)
	{
		int s;
		try
		{
			s = (int)GetToolFromHandle((ToolHandle*)((nint)h + 4)).Flush(
				new DirectMidi.IDirectMusicPerformance(pPerf, true), 
				DirectMidi.DMUS_PMSG.FromPMSG(pPMSG), rtTime);
		}
		catch (Exception)
		{
			s = -2147418113;
		}
		return s;
	}

	/// <summary>
	/// InterlockedIncrement on the count at offset 24 keeps concurrent native callers from losing
	/// updates; the new count is returned, so 1 becomes 2.
	/// </summary>
	internal unsafe static uint IncrementRefCount(DirectMidi.ToolWrapperBase* h)
	{
		return (uint)InterlockedIncrement((int*)((nint)h + 24));
	}

	/// <summary>
	/// A handle whose target is still unset gives null. The tool callbacks above then fail with
	/// NullReferenceException inside their try, and that becomes their failure HRESULT.
	/// </summary>
	internal unsafe static DirectMidi.CDirectMusicTool GetToolFromHandle(ToolHandle* h)
	{
		var t = new IntPtr(*(int*)h);
		var x = (GCHandle)t;
		return (DirectMidi.CDirectMusicTool)x.Target;
	}

	internal unsafe static void ReleaseToolHandle(DirectMidi.ToolWrapperHolder* h)
	{
		// The tool handle lives 4 bytes into the holder; FreeToolHandle frees it and zeroes the
		// slot.
		FreeToolHandle((ToolHandle*)((nint)h + 4));
	}

	/// <summary>
	/// Must run once per AllocateToolHandle; run again on the zeroed slot, the cast from
	/// IntPtr.Zero throws InvalidOperationException.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeToolHandle(ToolHandle* h)
	{
		var s = new IntPtr(*(int*)h);
		var t = (GCHandle)s;
		t.Free();
		*(int*)h = 0;
	}

	/// <summary>
	/// The AsUnknown result is not used; the tool pointer itself is returned unchanged.
	/// </summary>
	internal unsafe static IDirectMusicTool* AsToolUnknown(IDirectMusicTool* h)
	{
		AsUnknown((IUnknown*)h);
		return h;
	}

	/// <summary>
	/// Same scheme as AllocateGcHandle: an empty handle is made now and SetToolHandleTarget
	/// attaches the managed tool afterwards.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ToolHandle* AllocateToolHandle(ToolHandle* h)
	{
		var s = (IntPtr)GCHandle.Alloc(null);
		*(void**)h = s.ToPointer();
		return h;
	}

	[DebuggerStepThrough]
	internal unsafe static ToolHandle* SetToolHandleTarget(ToolHandle* h, DirectMidi.CDirectMusicTool t)
	{
		var x = new IntPtr(*(int*)h);
		var y = (GCHandle)x;
		y.Target = t;
		return h;
	}

	/// <summary>
	/// Unlike the tool callbacks this has no catch, so an exception thrown by RecvMidiMsg
	/// propagates to whatever invoked it.
	/// </summary>
	internal unsafe static void ReceiveMidiMessage(DirectMidi.CReceiverWrapper* h, long rt, 
		uint dwChannel, uint dwMsg)
	{
		GetReceiverFromHandle((ReceiverHandle*)((nint)h + 4)).RecvMidiMsg(rt, dwChannel, dwMsg);
	}

	/// <summary>
	/// Stores the flag in the object's first byte and returns the object so it can be passed on
	/// directly.
	/// </summary>
	internal unsafe static std.WideString._Has_debug_it* SetDebugFlag(std.WideString._Has_debug_it* h, 
		[MarshalAs(UnmanagedType.U1)] bool _Val)
	{
		*(bool*)h = _Val;
		return h;
	}

	/// <summary>
	/// The cast to CReceiver throws InvalidCastException if the handle holds another type, and an
	/// unset handle gives null.
	/// </summary>
	internal unsafe static DirectMidi.CReceiver GetReceiverFromHandle(ReceiverHandle* h)
	{
		var t = new IntPtr(*(int*)h);
		var x = (GCHandle)t;
		return (DirectMidi.CReceiver)x.Target;
	}

	/// <summary>
	/// A zero first field means no native buffer interface is held yet; ReleaseBuffer3D works on
	/// the same field.
	/// </summary>
	internal unsafe static directmidi.C3DBuffer* InitBuffer3D(directmidi.C3DBuffer* h)
	{
		*(int*)h = 0;
		return h;
	}

	internal unsafe static void ReleaseBuffer3D(directmidi.C3DBuffer* h)
	{
		ReleaseBufferObject(h);
	}

	/// <summary>
	/// A zero first field means no listener interface is held yet.
	/// </summary>
	internal unsafe static directmidi.C3DListener* InitListener3D(directmidi.C3DListener* h)
	{
		*(int*)h = 0;
		return h;
	}

	internal unsafe static void ReleaseListener3D(directmidi.C3DListener* h)
	{
		ReleaseListenerObject(h);
	}

	/// <summary>
	/// Releases the embedded buffer at 48, the listener at 52 and the base segment. When the field
	/// at 56 is nonzero, the pointer at 60 is cleared first, so the audio path release at 60
	/// receives an empty pointer in that case. It always returns 0.
	/// </summary>
	internal unsafe static int Release3DSegment(directmidi.C3DSegment* h)
	{
		ReleaseBufferObject((directmidi.C3DBuffer*)((nint)h + 48));
		ReleaseListenerObject((directmidi.C3DListener*)((nint)h + 52));
		ReleaseSegmentObject((directmidi.CSegment*)h);
		if (*(int*)((nint)h + 56) != 0)
		{
			*(int*)((nint)h + 60) = 0;
		}
		ReleaseAudioPathObject((directmidi.CAudioPath*)((nint)h + 60));
		return 0;
	}

	/// <summary>
	/// Returns the audio path embedded at offset 60, not a copy, so it lives and dies with the
	/// segment.
	/// </summary>
	internal unsafe static directmidi.CAudioPath* GetSegmentAudioPath(directmidi.C3DSegment* h)
	{
		return (directmidi.CAudioPath*)((nint)h + 60);
	}

	internal unsafe static void ReleaseComHolderU(ATL.ComHolderU* h)
	{
		// ComHolderU starts with the ComHolderUBase layout, so release goes through the base.
		ReleaseComHolderUBase((ATL.ComHolderUBase*)h);
	}

	internal unsafe static ATL.ComHolderU* InitComHolderU(ATL.ComHolderU* h)
	{
		// Zeroing the stored pointer makes the holder empty, so a later release has nothing held.
		ResetComHolderUBase((ATL.ComHolderUBase*)h);
		return h;
	}

	internal unsafe static ATL.ComHolderUBase* ResetComHolderUBase(ATL.ComHolderUBase* h)
	{
		*(int*)h = 0;
		return h;
	}

	internal unsafe static directmidi.CAPathPerformance* InitAudioPathPerformance(
		directmidi.CAPathPerformance* h)
	{
		// CAPathPerformance starts with the CPerformance layout, so the base initialisation clears
		// its first two fields.
		InitPerformance((directmidi.CPerformance*)h);
		return h;
	}

	internal unsafe static int ReleaseAudioPathPerformance(directmidi.CAPathPerformance* h)
	{
		// Always returns 0 whatever the release does.
		ReleasePerformanceObject((directmidi.CPerformance*)h);
		return 0;
	}

	internal unsafe static void ReleaseComHolderV(ATL.ComHolderV* h)
	{
		ReleaseComHolderVBase((ATL.ComHolderVBase*)h);
	}

	internal unsafe static ATL.ComHolderV* InitComHolderV(ATL.ComHolderV* h)
	{
		// Same empty-holder setup as InitComHolderU, for the V variant.
		ResetComHolderVBase((ATL.ComHolderVBase*)h);
		return h;
	}

	internal unsafe static ATL.ComHolderVBase* ResetComHolderVBase(ATL.ComHolderVBase* h)
	{
		*(int*)h = 0;
		return h;
	}

	internal unsafe static directmidi.CAudioPath* InitAudioPath(directmidi.CAudioPath* h)
	{
		*(int*)h = 0;
		return h;
	}

	internal unsafe static void ReleaseAudioPath(directmidi.CAudioPath* h)
	{
		ReleaseAudioPathObject(h);
	}

	internal unsafe static directmidi.CCollection* InitCollection(directmidi.CCollection* h)
	{
		*(int*)h = 0;
		return h;
	}

	internal unsafe static directmidi.CDirectMusic* InitDirectMusic(directmidi.CDirectMusic* h)
	{
		// COM is set up on the constructing thread before any field is written; the HRESULT from
		// CoInitialize is not checked.
		CoInitialize(null);
		*(int*)h = 0;
		return h;
	}

	internal unsafe static tWAVEFORMATEX* GetWaveFormat(CWaveFile* h)
	{
		// The format pointer is the first field; OpenWaveData stores the caller's pointer there.
		return *(tWAVEFORMATEX**)h;
	}

	internal unsafe static directmidi.CDLSLoader* InitDlsLoader(directmidi.CDLSLoader* h)
	{
		*(int*)h = 0;
		return h;
	}

	internal unsafe static void* DeleteWaveFile(CWaveFile* h, uint s)
	{
		// ReleaseWaveFile closes the file and may free the format block before bit 0 of s decides
		// whether the object itself is freed.
		ReleaseWaveFile(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// Fixed layout: the HRESULT goes at 1536, the member function name is copied to 1540 and the
	/// line number goes to 1796. The name region from 1540 to 1796 holds 128 UTF-16 units.
	/// </summary>
	internal unsafe static directmidi.CDMusicException* InitDMusicException(directmidi.CDMusicException* h, 
		char* lpMemberFunc, int hr, int nLine)
	{
		*(int*)((nint)h + 1536) = hr;
		*(int*)((nint)h + 1796) = nLine;
		CopyWideString((char*)((nint)h + 1540), lpMemberFunc);
		return h;
	}

	internal unsafe static char* GetDMusicExceptionMessage(directmidi.CDMusicException* h)
	{
		// FormatDMusicExceptionMessage fills the buffer at offset 1024, and the pointer returned
		// is into this object, so it is valid only while the exception object lives.
		FormatDMusicExceptionMessage(h);
		return (char*)((nint)h + 1024);
	}

	/// <summary>
	/// Both 4-byte fields are zeroed, leaving the iterator attached to no container.
	/// </summary>
	internal unsafe static std._Iterator_base* IteratorInit(std._Iterator_base* h)
	{
		*(int*)h = 0;
		*(int*)((nint)h + 4) = 0;
		return h;
	}

	internal unsafe static std._Container_base_secure* IteratorContainer(std._Iterator_base* h)
	{
		// The first field is read as the container pointer.
		return *(std._Container_base_secure**)h;
	}

	/// <summary>
	/// Only the first fields are compared, so two iterators on the same container count as equal
	/// whatever position they hold.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorsEqual(std._Iterator_base* h, std._Iterator_base* _Other)
	{
		int t;
		if (*(int*)h == *(int*)_Other)
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	/// <summary>
	/// True whenever the first field is nonzero, meaning the iterator is attached to a container;
	/// the position is not checked.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorNotAtEnd(std._Iterator_base* h)
	{
		int t;
		if (*(int*)h != 0)
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	internal unsafe static void* PlacementNew(uint __unnamed000, void* _Where)
	{
		// The size is ignored and _Where comes back unchanged, so construction writes straight
		// into memory the caller already owns.
		return _Where;
	}

	/// <summary>
	/// Does nothing; it pairs with PlacementNew, whose memory is never freed here.
	/// </summary>
	internal unsafe static void delete(void* h, void* s)
	{
	}

	/// <summary>
	/// Each destroy layer casts to its base and forwards until DestroyIteratorBase; none of the
	/// list iterator layers adds teardown of its own.
	/// </summary>
	internal unsafe static void DestroyStringListIterator(std.StringList.Iterator* h)
	{
		DestroyStringListConstIterator((std.StringList.ConstIterator*)h);
	}

	internal unsafe static void DestroyStringListConstIterator(std.StringList.ConstIterator* h)
	{
		DestroyListIteratorBase((std.StringListIteratorBase*)h);
	}

	internal unsafe static void DestroyListIteratorBase(std.StringListIteratorBase* h)
	{
		DestroyListIteratorCore((std.StringListIteratorCore*)h);
	}

	internal unsafe static void DestroyListIteratorCore(std.StringListIteratorCore* h)
	{
		DestroyIteratorBase((std._Iterator_base*)h);
	}

	[SpecialName]
	internal unsafe static std.StringList.Iterator* InitStringListIterator(std.StringList.Iterator* h, std.StringList.Iterator* s)
	{
		// The copy-construct chain forwards through the const iterator and base layers down to
		// IteratorInitFrom.
		InitStringListConstIterator((std.StringList.ConstIterator*)h, (std.StringList.ConstIterator*)s);
		return h;
	}

	[SpecialName]
	internal unsafe static std.StringListIteratorBase* InitListIteratorBase(std.StringListIteratorBase* h, std.StringListIteratorBase* s)
	{
		InitListIteratorCore((std.StringListIteratorCore*)h, (std.StringListIteratorCore*)s);
		return h;
	}

	[SpecialName]
	internal unsafe static std.StringListIteratorCore* InitListIteratorCore(std.StringListIteratorCore* h, std.StringListIteratorCore* s)
	{
		IteratorInitFrom((std._Iterator_base*)h, (std._Iterator_base*)s);
		return h;
	}

	internal unsafe static std.StringList.Iterator* AssignStringListIterator(std.StringList.Iterator* h, std.StringList.Iterator* s)
	{
		AssignStringListConstIterator((std.StringList.ConstIterator*)h, (std.StringList.ConstIterator*)s);
		return h;
	}

	internal unsafe static std.StringList.ConstIterator* AssignStringListConstIterator(std.StringList.ConstIterator* h, std.StringList.ConstIterator* s)
	{
		// The base assignment moves the container link, and then the node pointer at offset 8 is
		// copied on its own because the base layers do not carry it.
		AssignListIteratorBase((std.StringListIteratorBase*)h, (std.StringListIteratorBase*)s);
		*(int*)((nint)h + 8) = *(int*)((nint)s + 8);
		return h;
	}

	internal unsafe static std.StringListIteratorBase* AssignListIteratorBase(std.StringListIteratorBase* h, std.StringListIteratorBase* s)
	{
		AssignListIteratorCore((std.StringListIteratorCore*)h, (std.StringListIteratorCore*)s);
		return h;
	}

	internal unsafe static std.StringListIteratorCore* AssignListIteratorCore(std.StringListIteratorCore* h, std.StringListIteratorCore* s)
	{
		IteratorAdopt((std._Iterator_base*)h, (std._Iterator_base*)s);
		return h;
	}

	/// <summary>
	/// Takes the low three bytes of the message. For 0x00643C90 this gives Status 0x90, DataByte1
	/// 0x3C and DataByte2 0x64; the top byte is ignored.
	/// </summary>
	internal unsafe static void UnpackShortMessage(uint dwMsg, byte* Status, byte* DataByte1, 
		byte* DataByte2)
	{
		*(sbyte*)Status = (sbyte)dwMsg;
		*(sbyte*)DataByte1 = (sbyte)((int)dwMsg >>> 8);
		*(sbyte*)DataByte2 = (sbyte)((int)dwMsg >>> 16);
	}

	/// <summary>
	/// Splits the status byte into its high and low nibble. For 0x00643C93 this gives Command 0x90,
	/// Channel 3 and data bytes 0x3C and 0x64; masking with -16 keeps 0xF0 in the low byte.
	/// </summary>
	internal unsafe static void UnpackChannelMessage(uint Msg, byte* Command, byte* Channel, 
		byte* DataByte1, byte* DataByte2)
	{
		*(sbyte*)Command = (sbyte)((int)Msg & -16);
		*(sbyte*)Channel = (sbyte)((int)Msg & 15);
		*(sbyte*)DataByte1 = (sbyte)((int)Msg >>> 8);
		*(sbyte*)DataByte2 = (sbyte)((int)Msg >>> 16);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsStringListEmpty(std.StringList* h)
	{
		int t;
		// The element count lives at offset 20; empty means a count of zero.
		if (*(int*)((nint)h + 20) == 0)
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	internal unsafe static std.StringList.Iterator* InitStringListIterator(std.StringList.Iterator* h)
	{
		InitStringListConstIterator((std.StringList.ConstIterator*)h);
		return h;
	}

	internal unsafe static std.UShortVector* GetStringListIteratorValue(std.StringList.Iterator* h)
	{
		return GetStringListConstIteratorValue((std.StringList.ConstIterator*)h);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringListConstIteratorsEqual(std.StringList.ConstIterator* h, std.StringList.ConstIterator* _Right)
	{
		// CheckStringListIteratorCompat runs before the node pointers at offset 8 are compared.
		CheckStringListIteratorCompat(h, _Right);
		int t;
		if (*(int*)((nint)h + 8) == *(int*)((nint)_Right + 8))
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringListConstIteratorsNotEqual(std.StringList.ConstIterator* h, std.StringList.ConstIterator* _Right)
	{
		int t;
		// Defined as the negation of StringListConstIteratorsEqual, so it runs the same
		// compatibility check.
		if (!StringListConstIteratorsEqual(h, _Right))
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	internal unsafe static void DestroyStringListBaseA(std.StringListBaseA* h)
	{
		// List base layers forward down to DestroyStringListContainerBase, which ends in
		// ContainerBaseDestroy.
		DestroyStringListBaseB((std.StringListBaseB*)h);
	}

	internal unsafe static void DestroyUShortVectorBase(std.UShortVectorBase* h)
	{
		DestroyUShortVectorContainerBase((std.UShortVectorContainerBase*)h);
	}

	internal unsafe static void DestroyStringListBaseB(std.StringListBaseB* h)
	{
		DestroyStringListNodeBase((std.StringListNodeBase*)h);
	}

	internal unsafe static void DestroyStringListNodeBase(std.StringListNodeBase* h)
	{
		DestroyStringListContainerBase((std.StringListContainerBase*)h);
	}

	internal unsafe static std.StringListNodeBase._Node** StringListNextNode(std.StringListNodeBase._Node* _Pnode)
	{
		// The next pointer is a node's first field, so the node address itself is the address of
		// that link.
		return (std.StringListNodeBase._Node**)_Pnode;
	}

	/// <summary>
	/// Orphans existing iterators first, then cuts the chain off by pointing the sentinel at itself
	/// and zeroing the count at 20, and only then frees the old nodes. If a node's teardown fails,
	/// the list already looks empty and consistent.
	/// </summary>
	internal unsafe static void ClearStringList(std.StringList* h)
	{
		OrphanStringListIterators(h, h, 0);
		var head = *(std.StringListNodeBase._Node**)((nint)h + 16);
		var s = *StringListNextNode(head);
		*StringListNextNode(head) = head;
		*StringListPrevNode(head) = head;
		*(int*)((nint)h + 20) = 0;
		// The next pointer is read before the node is destroyed and freed, because it cannot be
		// read after the free. The walk stops when it comes back round to the sentinel.
		while (s != head)
		{
			var t = *StringListNextNode(s);
			// The value is destroyed without freeing (DeleteStringListNode with 0), and the
			// following call frees the node memory separately.
			DestroyStringListNode((std.StringListNodeAllocator*)((nint)h + 4), s);
			DeallocateStringListNode((std.StringListNodeAllocator*)((nint)h + 4), s, 1u);
			s = t;
		}
	}

	internal unsafe static void DestroyStringList(std.StringList* h)
	{
		// After clearing, the sentinel's two link slots are released and the sentinel freed. The
		// head pointer at 16 is then zeroed, so the list no longer points at freed memory.
		ClearStringList(h);
		var head = *(std.StringListNodeBase._Node**)((nint)h + 16);
		DestroyNodePointer((std.StringListNodePtrAllocator*)((nint)h + 8), StringListNextNode(head));
		DestroyNodePointer((std.StringListNodePtrAllocator*)((nint)h + 8), StringListPrevNode(head));
		DeallocateStringListNode((std.StringListNodeAllocator*)((nint)h + 4), head, 1u);
		*(int*)((nint)h + 16) = 0;
	}

	internal unsafe static void DestroyStringListContainerBase(std.StringListContainerBase* h)
	{
		ContainerBaseDestroy((std._Container_base_secure*)h);
	}

	internal unsafe static std.StringListAllocator* InitStringListAllocator(std.StringListAllocator* h)
	{
		return h;
	}

	[SpecialName]
	internal unsafe static std.StringListAllocator* InitStringListAllocator(std.StringListAllocator* h, std.StringListAllocator* s)
	{
		return h;
	}

	internal unsafe static std.StringList.Iterator* InitStringListIterator(std.StringList.Iterator* h, std.StringListNodeBase._Node* _Pnode, 
		std.StringList* _Plist)
	{
		InitStringListConstIterator((std.StringList.ConstIterator*)h, _Pnode, _Plist);
		return h;
	}

	internal unsafe static std.StringList.Iterator* IncrementStringListIterator(std.StringList.Iterator* h)
	{
		IncrementStringListConstIterator((std.StringList.ConstIterator*)h);
		return h;
	}

	internal unsafe static uint UShortVectorSize(std.UShortVector* h)
	{
		// Converts the byte span between end (12) and begin (8) into ushort elements: begin 0x1000
		// and end 0x100A give 10 bytes >> 1 = 5.
		return (uint)(*(int*)((nint)h + 12) - *(int*)((nint)h + 8) >> 1);
	}

	internal unsafe static void ReleaseUShortVector(std.UShortVector* h)
	{
		// Buffer work runs only when begin is nonzero. The capacity in elements comes from the
		// capacity-end at 16, and all three pointers are zeroed in every case, leaving an empty
		// vector.
		if (*(int*)((nint)h + 8) != 0)
		{
			ContainerBaseRelease((std._Container_base_secure*)h);
			AssignStringRange(h, *(ushort**)((nint)h + 8), *(ushort**)((nint)h + 12));
			DeallocateUShorts((std.UShortAllocator*)((nint)h + 4), *(ushort**)((nint)h + 8), 
				(uint)(*(int*)((nint)h + 16) - *(int*)((nint)h + 8) >> 1));
		}
		*(int*)((nint)h + 8) = 0;
		*(int*)((nint)h + 12) = 0;
		*(int*)((nint)h + 16) = 0;
	}

	internal unsafe static void DestroyUShortVectorContainerBase(std.UShortVectorContainerBase* h)
	{
		ContainerBaseDestroy((std._Container_base_secure*)h);
	}

	internal unsafe static std.UShortAllocator* InitUShortAllocator(std.UShortAllocator* h)
	{
		return h;
	}

	[SpecialName]
	internal unsafe static std.UShortAllocator* InitUShortAllocator(std.UShortAllocator* h, std.UShortAllocator* s)
	{
		return h;
	}

	internal unsafe static std.StringListIteratorBase* InitListIteratorBase(std.StringListIteratorBase* h)
	{
		InitListIteratorCore((std.StringListIteratorCore*)h);
		return h;
	}

	internal unsafe static void DestroyUShortVectorIterator(std.UShortVectorIterator* h)
	{
		DestroyUShortVectorConstIterator((std.UShortVectorConstIterator*)h);
	}

	internal unsafe static std.StringListIteratorCore* InitListIteratorCore(std.StringListIteratorCore* h)
	{
		IteratorInit((std._Iterator_base*)h);
		return h;
	}

	internal unsafe static void DestroyUShortVectorConstIterator(std.UShortVectorConstIterator* h)
	{
		DestroyUShortVectorIteratorBase((std.UShortVectorIteratorBase*)h);
	}

	internal unsafe static void DestroyUShortVectorIteratorBase(std.UShortVectorIteratorBase* h)
	{
		DestroyIteratorBase((std._Iterator_base*)h);
	}

	[SpecialName]
	internal unsafe static std.UShortVectorConstIterator* InitUShortVectorConstIterator(std.UShortVectorConstIterator* h, std.UShortVectorConstIterator* s)
	{
		InitUShortVectorIteratorBase((std.UShortVectorIteratorBase*)h, (std.UShortVectorIteratorBase*)s);
		return h;
	}

	[SpecialName]
	internal unsafe static std.UShortVectorIteratorBase* InitUShortVectorIteratorBase(std.UShortVectorIteratorBase* h, std.UShortVectorIteratorBase* s)
	{
		IteratorInitFrom((std._Iterator_base*)h, (std._Iterator_base*)s);
		return h;
	}

	internal unsafe static std.StringListNodeBase._Node** StringListPrevNode(std.StringListNodeBase._Node* _Pnode)
	{
		return (std.StringListNodeBase._Node**)((nint)_Pnode + 4);
	}

	internal unsafe static std.UShortVector* StringListNodeValue(std.StringListNodeBase._Node* _Pnode)
	{
		return (std.UShortVector*)((nint)_Pnode + 8);
	}

	/// <summary>
	/// The allocator argument is not used; the node is freed with delete whatever allocator it
	/// belongs to.
	/// </summary>
	internal unsafe static void DeallocateStringListNode(std.StringListNodeAllocator* h, std.StringListNodeBase._Node* _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static std.StringListNodeBase._Node* AllocateStringListNode(std.StringListNodeAllocator* h, uint _Count)
	{
		// The allocator object is not consulted; the node count goes straight to AllocateNodes.
		return AllocateNodes(_Count, null);
	}

	internal unsafe static void DestroyStringListNode(std.StringListNodeAllocator* h, std.StringListNodeBase._Node* _Ptr)
	{
		DestroyStringListNodeObject(_Ptr);
	}

	internal unsafe static void ConstructStringListNodePointer(std.StringListNodePtrAllocator* h, std.StringListNodeBase._Node** _Ptr, 
		std.StringListNodeBase._Node** _Val)
	{
		ConstructNodePointerAt(_Ptr, _Val);
	}

	internal unsafe static void DestroyNodePointer(std.StringListNodePtrAllocator* h, std.StringListNodeBase._Node** _Ptr)
	{
		DestroyNodePointerAt(_Ptr);
	}

	internal unsafe static std.StringListNodeBase._Node* GetStringListConstIteratorNode(std.StringList.ConstIterator* h)
	{
		return *(std.StringListNodeBase._Node**)((nint)h + 8);
	}

	/// <summary>
	/// All three pointers are zeroed first, so the vector is empty even when nothing is allocated.
	/// A capacity of 0 returns false without allocating. A capacity above StringBufferCapacity
	/// calls ThrowLengthError. Otherwise end starts at begin and capacity-end sits 2 bytes per
	/// element further; capacity 4 at 0x2000 gives 0x2008.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveStringBuffer(std.UShortVector* h, uint _Capacity)
	{
		*(int*)((nint)h + 8) = 0;
		*(int*)((nint)h + 12) = 0;
		*(int*)((nint)h + 16) = 0;
		bool s;
		if (_Capacity == 0u)
		{
			s = false;
		}
		else
		{
			if (StringBufferCapacity(h) < _Capacity)
			{
				ThrowLengthError();
			}
			else
			{
				*(ushort**)((nint)h + 8) = AllocateStringBuffer((std.UShortAllocator*)((nint)h + 4), _Capacity);
				*(int*)((nint)h + 12) = *(int*)((nint)h + 8);
				*(int*)((nint)h + 16) = *(int*)((nint)h + 8) + (int)_Capacity * 2;
			}
			s = true;
		}
		return s;
	}

	internal unsafe static void AssignStringRange(std.UShortVector* h, ushort* _First, ushort* _Last)
	{
		// Forwards to DestroyUShortRange, which does nothing for ushort elements, so no memory is
		// touched here.
		DestroyUShortRange(_First, _Last, (std.UShortAllocator*)((nint)h + 4), default);
	}

	/// <summary>
	/// Returns the address just past the filled run: _Ptr 0x2000 with count 3 gives 0x2006.
	/// </summary>
	internal unsafe static ushort* FillStringRange(std.UShortVector* h, ushort* _Ptr, uint _Count, 
		ushort* _Val)
	{
		FillUShorts(_Ptr, _Count, _Val, (std.UShortAllocator*)((nint)h + 4));
		return (ushort*)((nint)_Ptr + (int)(_Count * 2u));
	}

	/// <summary>
	/// The allocator argument is not used; only the container base part is set up.
	/// </summary>
	internal unsafe static std.UShortVectorContainerBase* InitUShortVectorContainerBase(std.UShortVectorContainerBase* h, std.UShortAllocator* s)
	{
		ContainerBaseInit((std._Container_base_secure*)h);
		return h;
	}

	internal unsafe static void DeallocateUShorts(std.UShortAllocator* h, ushort* _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static uint StringListMaxSize(std.StringList* h)
	{
		// The allocator at offset 12 only supplies MaxNodeCount's fixed constant.
		return MaxNodeCount((std.StringListAllocator*)((nint)h + 12));
	}

	internal unsafe static void ConstructStringValue(std.StringListAllocator* h, std.UShortVector* _Ptr, std.UShortVector* _Val)
	{
		ConstructUShortVector(_Ptr, _Val);
	}

	internal unsafe static uint StringBufferCapacity(std.UShortVector* h)
	{
		// Returns MaxBufferCount's constant; ReserveStringBuffer compares requested capacities
		// with it.
		return MaxBufferCount((std.UShortAllocator*)((nint)h + 4));
	}

	internal unsafe static ushort* AllocateStringBuffer(std.UShortAllocator* h, uint _Count)
	{
		return AllocateUShorts(_Count, null);
	}

	internal unsafe static std.UShortVectorConstIterator* InitUShortVectorConstIterator(std.UShortVectorConstIterator* h)
	{
		InitUShortVectorIteratorBase((std.UShortVectorIteratorBase*)h);
		return h;
	}

	internal unsafe static std.UShortVectorIteratorBase* InitUShortVectorIteratorBase(std.UShortVectorIteratorBase* h)
	{
		IteratorInit((std._Iterator_base*)h);
		return h;
	}

	internal unsafe static std.StringListContainerBase* InitStringListContainerBase(std.StringListContainerBase* h, std.StringListAllocator* s)
	{
		ContainerBaseInit((std._Container_base_secure*)h);
		return h;
	}

	/// <summary>
	/// The test against 0 always picks the constant, so StringListMaxSize reports 214748364 nodes.
	/// </summary>
	internal unsafe static uint MaxNodeCount(std.StringListAllocator* h)
	{
		var s = 214748364u;
		uint x;
		if (0u < s)
		{
			x = s;
		}
		else
		{
			x = 1u;
		}
		return x;
	}

	/// <summary>
	/// Reports int.MaxValue elements as the largest buffer ReserveStringBuffer will accept.
	/// </summary>
	internal unsafe static uint MaxBufferCount(std.UShortAllocator* h)
	{
		var s = 2147483647u;
		uint x;
		if (0u < s)
		{
			x = s;
		}
		else
		{
			x = 1u;
		}
		return x;
	}

	internal unsafe static std.StringListNodePtrAllocator* InitStringListNodePtrAllocator(std.StringListNodePtrAllocator* h, std.StringListAllocator* s)
	{
		return h;
	}

	internal unsafe static void DestroyStringListNodeObject(std.StringListNodeBase._Node* _Ptr)
	{
		// Passing 0 destroys the node's value but keeps its memory, because the list frees node
		// memory separately through DeallocateStringListNode.
		DeleteStringListNode(_Ptr, 0u);
	}

	/// <summary>
	/// Copies the 4-byte node pointer into the slot through PlacementNew, which returns the slot
	/// unchanged, so the copy runs whenever _Ptr is non-null.
	/// </summary>
	internal unsafe static void ConstructNodePointerAt(std.StringListNodeBase._Node** _Ptr, std.StringListNodeBase._Node** _Val)
	{
		std.StringListNodeBase._Node** h, s;
		var t = _Ptr;
		h = (std.StringListNodeBase._Node**)PlacementNew(4u, t);
		if (h != null)
		{
			*(int*)h = *(int*)_Val;
			s = h;
		}
		else
		{
			s = null;
		}
	}

	/// <summary>
	/// Empty because a raw node pointer needs no teardown.
	/// </summary>
	internal unsafe static void DestroyNodePointerAt(std.StringListNodeBase._Node** _Ptr)
	{
	}

	internal unsafe static std.StringListNodeAllocator* InitStringListNodeAllocator(std.StringListNodeAllocator* h, std.StringListAllocator* s)
	{
		return h;
	}

	internal unsafe static void DestroyStringListIterator2(std.StringList.Iterator2* h)
	{
		DestroyStringListConstIterator2((std.StringList.ConstIterator2*)h);
	}

	/// <summary>
	/// Tears down the ushort vector held at offset 8; only bit 0 of s adds freeing of the node
	/// itself.
	/// </summary>
	internal unsafe static void* DeleteStringListNode(std.StringListNodeBase._Node* h, uint s)
	{
		DestroyStringListNodeValue(h);
		if ((s & 1u) != 0u)
		{
			delete(h);
		}
		return h;
	}

	internal unsafe static void DestroyStringListConstIterator2(std.StringList.ConstIterator2* h)
	{
		DestroyListIteratorBase((std.StringListIteratorBase*)h);
	}

	[SpecialName]
	internal unsafe static std.StringList.Iterator2* InitStringListIterator2(std.StringList.Iterator2* h, std.StringList.Iterator2* s)
	{
		InitStringListConstIterator2((std.StringList.ConstIterator2*)h, (std.StringList.ConstIterator2*)s);
		return h;
	}

	internal unsafe static void DestroyStringListNodeValue(std.StringListNodeBase._Node* h)
	{
		// The node's value, a ushort vector, starts 8 bytes in, after the next and prev links.
		DestroyUShortVector((std.UShortVector*)((nint)h + 8));
	}

	/// <summary>
	/// Returns an empty tag; only its type matters to the overloads that receive it.
	/// </summary>
	internal unsafe static std._Scalar_ptr_iterator_tag PointerIteratorTag(ushort** h, ushort** s)
	{
		return default;
	}

	/// <summary>
	/// Does nothing: ushort elements need no per-element teardown.
	/// </summary>
	internal unsafe static void DestroyUShortRange(ushort* _First, ushort* _Last, std.UShortAllocator* _Al, 
		std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal unsafe static void FillUShortsChecked(ushort* _First, uint _Count, ushort* _Val, 
		std.UShortAllocator* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, 
		std._Range_checked_iterator_tag __unnamed005)
	{
		// The tag arguments only select this overload; the work is done by FillUShortsUnchecked.
		FillUShortsUnchecked(_First, _Count, _Val);
	}

	internal unsafe static std.UShortVector* GetStringListIterator2Value(std.StringList.Iterator2* h)
	{
		return GetStringListConstIterator2Value((std.StringList.ConstIterator2*)h);
	}

	internal unsafe static std.StringList.Iterator2* IncrementStringListIterator2(std.StringList.Iterator2* h)
	{
		IncrementStringListConstIterator2((std.StringList.ConstIterator2*)h);
		return h;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringListConstIterators2NotEqual(std.StringList.ConstIterator2* h, std.StringList.ConstIterator2* _Right)
	{
		int t;
		if (!StringListConstIterators2Equal(h, _Right))
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringListConstIterators2Equal(std.StringList.ConstIterator2* h, std.StringList.ConstIterator2* _Right)
	{
		// CheckStringListIterator2Compat runs before the node pointers at offset 8 are compared.
		CheckStringListIterator2Compat(h, _Right);
		int t;
		if (*(int*)((nint)h + 8) == *(int*)((nint)_Right + 8))
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	internal unsafe static std.random_access_iterator_tag* RandomAccessIteratorCategory(
		std.random_access_iterator_tag* h, std.UShortVectorIterator* s, std.UShortVectorIterator* t)
	{
		return h;
	}

	internal unsafe static std._Scalar_ptr_iterator_tag ScalarPointerTag(std.UShortVectorIterator* h, 
		ushort** __formal)
	{
		return default;
	}

	/// <summary>
	/// Checks compatibility, then turns the byte gap between element pointers into elements: 0x100A
	/// minus 0x1000 is 10 bytes, giving 5. It is negative when h precedes _Right.
	/// </summary>
	internal unsafe static int UShortVectorIteratorDistance(std.UShortVectorIterator* h, std.UShortVectorIterator* _Right)
	{
		CheckUShortVectorIteratorCompat(h, _Right);
		return *(int*)((nint)h + 8) - *(int*)((nint)_Right + 8) >> 1;
	}

	internal unsafe static std.StringList.Iterator2* InitStringListIterator2(std.StringList.Iterator2* h, std.StringListNodeBase._Node* _Pnode, 
		std.StringList* _Plist)
	{
		InitStringListConstIterator2((std.StringList.ConstIterator2*)h, _Pnode, _Plist);
		return h;
	}

	internal unsafe static std.bidirectional_iterator_tag* BidirectionalIteratorCategory(
		std.bidirectional_iterator_tag* h, std.StringList.Iterator2* s)
	{
		return h;
	}

	internal unsafe static std.random_access_iterator_tag* PointerIteratorCategory(
		std.random_access_iterator_tag* h, ushort** __formal)
	{
		return h;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool UShortVectorIteratorsNotEqual(std.UShortVectorIterator* h, std.UShortVectorIterator* _Right)
	{
		int t;
		if (!UShortVectorIteratorsEqual(h, _Right))
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool UShortVectorIteratorsEqual(std.UShortVectorIterator* h, std.UShortVectorIterator* _Right)
	{
		CheckUShortVectorIteratorCompat(h, _Right);
		int t;
		if (*(int*)((nint)h + 8) == *(int*)((nint)_Right + 8))
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	internal unsafe static std.random_access_iterator_tag* UShortVectorIteratorCategory(
		std.random_access_iterator_tag* h, std.UShortVectorIterator* s)
	{
		return h;
	}

	/// <summary>
	/// Builds the unchanged-base tag and lets the two-argument overload dereference the pointer.
	/// </summary>
	internal unsafe static ushort* UncheckedIteratorBase(ushort** _It)
	{
		std._Unchanged_checked_iterator_base_type_tag s = default;
		return UncheckedIteratorBase(_It, s);
	}

	/// <summary>
	/// Compares element addresses as unsigned values after the compatibility check, so order
	/// follows memory position.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool UShortVectorIteratorLess(std.UShortVectorIterator* h, std.UShortVectorIterator* _Right)
	{
		CheckUShortVectorIteratorCompat(h, _Right);
		int t;
		if ((uint)(*(int*)((nint)h + 8)) < (uint)(*(int*)((nint)_Right + 8)))
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	/// <summary>
	/// Writes *_Val into _Count consecutive ushorts, advancing 2 bytes each time: count 3 from
	/// 0x3000 fills 0x3000, 0x3002 and 0x3004. A count of 0 writes nothing.
	/// </summary>
	internal unsafe static void FillUShortsLoop(ushort* _First, uint _Count, ushort* _Val, 
		std._Range_checked_iterator_tag __unnamed003)
	{
		while (0u < _Count)
		{
			*_First = *_Val;
			_Count--;
			_First = (ushort*)((nint)_First + 2);
		}
	}

	/// <summary>
	/// Does nothing; no iterator checking happens here.
	/// </summary>
	internal unsafe static void ValidateUShortVectorIterator(std.UShortVectorIterator* h, char* s, uint t)
	{
	}

	internal unsafe static ushort* UncheckedIteratorBase(ushort** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return *_It;
	}

	/// <summary>
	/// Clears the later fields and sets the note range to 0..127, the full 7-bit MIDI note span,
	/// with the low note at offset 0 and the high note at 4.
	/// </summary>
	[SpecialName]
	internal unsafe static directmidi.CInstrument* InitInstrument(directmidi.CInstrument* h)
	{
		*(int*)((nint)h + 8) = 0;
		*(int*)((nint)h + 12) = 0;
		*(int*)((nint)h + 16) = 0;
		*(int*)((nint)h + 20) = 0;
		*(int*)((nint)h + 24) = 0;
		*(short*)((nint)h + 28) = 0;
		*(int*)h = 0;
		*(int*)((nint)h + 4) = 127;
		return h;
	}

	internal unsafe static void GetNoteRange(directmidi.CInstrument* h, uint* pdwLowNote, 
		uint* pdwHighNote)
	{
		*(int*)pdwLowNote = *(int*)h;
		*(int*)pdwHighNote = *(int*)((nint)h + 4);
	}

	/// <summary>
	/// Stores both bounds without checking them, so a low note above the high note is kept as
	/// given.
	/// </summary>
	internal unsafe static void SetNoteRange(directmidi.CInstrument* h, uint dwLowNote, 
		uint dwHighNote)
	{
		*(int*)h = (int)dwLowNote;
		*(int*)((nint)h + 4) = (int)dwHighNote;
	}

	internal unsafe static directmidi.CMasterClock* InitMasterClock(directmidi.CMasterClock* h)
	{
		*(int*)h = 0;
		return h;
	}

	internal unsafe static void ReleaseMasterClock(directmidi.CMasterClock* h)
	{
		ReleaseMasterClockObject(h);
	}

	internal unsafe static IReferenceClock* GetReferenceClock(directmidi.CMasterClock* h)
	{
		// Returns the stored interface pointer as it is; no reference count call is made here.
		return *(IReferenceClock**)h;
	}

	/// <summary>
	/// The port type goes at offset 0 and the four fields after it start at zero.
	/// </summary>
	internal unsafe static directmidi.CMidiPort* InitMidiPort(directmidi.CMidiPort* h, uint dwType)
	{
		*(int*)((nint)h + 4) = 0;
		*(int*)((nint)h + 8) = 0;
		*(int*)((nint)h + 16) = 0;
		*(int*)((nint)h + 12) = 0;
		*(int*)h = (int)dwType;
		return h;
	}

	/// <summary>
	/// Builds a flag mask at 24 with one bit for each nonzero argument and stores all five values
	/// whatever they are. Voices 32 and sample rate 22050 with the rest 0 give mask 1 | 8 = 9.
	/// </summary>
	internal unsafe static void SetOutputPortCaps(directmidi.COutputPort* h, uint dwVoices, 
		uint dwAudioChannels, uint dwChannelGroups, uint dwEffectFlags, 
		uint dwSampleRate)
	{
		*(int*)((nint)h + 24) = 0;
		if (dwVoices != 0u)
		{
			*(int*)((nint)h + 24) = 1;
		}
		if (dwAudioChannels != 0u)
		{
			*(int*)((nint)h + 24) = *(int*)((nint)h + 24) | 4;
		}
		if (dwChannelGroups != 0u)
		{
			*(int*)((nint)h + 24) = *(int*)((nint)h + 24) | 2;
		}
		if (dwEffectFlags != 0u)
		{
			*(int*)((nint)h + 24) = *(int*)((nint)h + 24) | 32;
		}
		if (dwSampleRate != 0u)
		{
			*(int*)((nint)h + 24) = *(int*)((nint)h + 24) | 8;
		}
		*(int*)((nint)h + 28) = (int)dwVoices;
		*(int*)((nint)h + 36) = (int)dwAudioChannels;
		*(int*)((nint)h + 32) = (int)dwChannelGroups;
		*(int*)((nint)h + 44) = (int)dwEffectFlags;
		*(int*)((nint)h + 40) = (int)dwSampleRate;
	}

	internal unsafe static IReferenceClock* GetOutputPortClock(directmidi.COutputPort* h)
	{
		// The port's clock interface pointer is stored 56 bytes in and is returned without a
		// reference count call.
		return *(IReferenceClock**)((nint)h + 56);
	}

	/// <summary>
	/// Packs one byte per lane: Status 0x90, DataByte1 0x3C, DataByte2 0x64 give 0x00643C90.
	/// </summary>
	internal static uint PackShortMessage(byte Status, byte DataByte1, byte DataByte2)
	{
		var h = (uint)Status;
		h |= (uint)DataByte1 << 8;
		h |= (uint)DataByte2 << 16;
		return h;
	}

	internal static uint PackChannelMessage(byte Command, byte Channel, byte DataByte1, byte DataByte2)
	{
		// Command and Channel are ORed into one byte, so Command's low nibble must be zero and
		// Channel must fit in 0..15. 0x90 with 3 gives 0x93, but 0x90 with 0x13 also gives 0x93.
		var h = Command | (uint)Channel;
		h |= (uint)DataByte1 << 8;
		h |= (uint)DataByte2 << 16;
		return h;
	}

	/// <summary>
	/// Both leading fields are zeroed, so the performance holds no interfaces yet.
	/// </summary>
	internal unsafe static directmidi.CPerformance* InitPerformance(directmidi.CPerformance* h)
	{
		*(int*)((nint)h + 4) = 0;
		*(int*)h = 0;
		return h;
	}

	internal unsafe static void ReleasePerformance(directmidi.CPerformance* h)
	{
		ReleasePerformanceObject(h);
	}

	internal unsafe static void ReleaseSegmentStateHolder(ATL.SegmentStateHolder* h)
	{
		// The holder starts with the base layout, so release goes through
		// ReleaseSegmentStateHolderBase.
		ReleaseSegmentStateHolderBase((ATL.SegmentStateHolderBase*)h);
	}

	internal unsafe static ATL.SegmentStateHolder* InitSegmentStateHolder(ATL.SegmentStateHolder* h)
	{
		ResetSegmentStateHolderBase((ATL.SegmentStateHolderBase*)h);
		return h;
	}

	internal unsafe static IDirectMusicSegmentState* GetSegmentState(ATL.SegmentStateHolderBase* h)
	{
		// Returns the held segment-state pointer from offset 0 without a reference count call.
		return *(IDirectMusicSegmentState**)h;
	}

	internal unsafe static ATL.SegmentStateHolderBase* ResetSegmentStateHolderBase(ATL.SegmentStateHolderBase* h)
	{
		*(int*)h = 0;
		return h;
	}

	/// <summary>
	/// Zeroes the loop, tuning and patch fields, then clears the two blocks that
	/// FillInstrumentDownload copies out: 8 bytes at offset 0 and 80 bytes at offset 8.
	/// </summary>
	internal unsafe static directmidi.CSampleInstrument* InitSampleInstrument(
		directmidi.CSampleInstrument* h)
	{
		*(int*)((nint)h + 660) = 0;
		*(int*)((nint)h + 664) = 0;
		*(int*)((nint)h + 668) = 0;
		*(int*)((nint)h + 120) = 0;
		*(int*)((nint)h + 128) = 0;
		*(int*)((nint)h + 124) = 0;
		*(int*)((nint)h + 132) = 0;
		*(int*)((nint)h + 108) = 0;
		*(int*)((nint)h + 112) = 0;
		*(int*)((nint)h + 116) = 0;
		*(int*)((nint)h + 136) = 0;
		*(short*)((nint)h + 140) = 0;
		*(short*)((nint)h + 142) = 0;
		*(int*)((nint)h + 144) = 0;
		memset(h, 0, 8u);
		memset((void*)((nint)h + 8), 0, 80u);
		return h;
	}

	internal unsafe static void ReleaseSampleInstrument(directmidi.CSampleInstrument* h)
	{
		ReleaseSampleInstrumentObject(h);
	}

	/// <summary>
	/// Builds a 216-byte instrument download block. It copies the instrument's 8-byte and 80-byte
	/// blocks to 56 and 136 and the patch from 116 to 32, and mirrors the tuning fields at 136..144
	/// into 96..104. It returns 1 in every case.
	/// </summary>
	internal unsafe static int FillInstrumentDownload(directmidi.CSampleInstrument* h, 
		directmidi.CSampleInstrument.INSTRUMENT_DOWNLOAD* pInstDownload, uint dwDLId, 
		uint dwDLIdWave)
	{
		memset(pInstDownload, 0, 216u);
		MemoryCopy((void*)((nint)pInstDownload + 56), h, 8u);
		MemoryCopy((void*)((nint)pInstDownload + 136), (void*)((nint)h + 8), 80u);
		*(int*)((nint)pInstDownload + 32) = *(int*)((nint)h + 116);
		*(int*)pInstDownload = 1;
		*(int*)((nint)pInstDownload + 12) = 216;
		*(int*)((nint)pInstDownload + 4) = (int)dwDLId;
		*(int*)((nint)pInstDownload + 8) = 4;
		*(int*)((nint)pInstDownload + 16) = 32;
		*(int*)((nint)pInstDownload + 20) = 56;
		*(int*)((nint)pInstDownload + 24) = 128;
		*(int*)((nint)pInstDownload + 28) = 136;
		*(int*)((nint)pInstDownload + 36) = 1;
		*(int*)((nint)pInstDownload + 40) = 2;
		*(short*)((nint)pInstDownload + 64) = 1;
		*(int*)((nint)pInstDownload + 84) = 1;
		*(int*)((nint)pInstDownload + 88) = (int)dwDLIdWave;
		*(short*)((nint)pInstDownload + 82) = 0;
		*(int*)((nint)pInstDownload + 92) = 20;
		*(int*)((nint)pInstDownload + 104) = *(int*)((nint)h + 144);
		*(ushort*)((nint)pInstDownload + 96) = *(ushort*)((nint)h + 142);
		*(short*)((nint)pInstDownload + 98) = *(short*)((nint)h + 140);
		*(int*)((nint)pInstDownload + 100) = *(int*)((nint)h + 136);
		// When the loop flag at 132 is set, the value at 124 is the 32-bit value at 112 divided by
		// the 16-bit value at 100; 4000 over 2 gives 2000. That divisor must be nonzero or the
		// division throws DivideByZeroException.
		if (*(int*)((nint)h + 132) != 0)
		{
			*(int*)((nint)pInstDownload + 108) = 1;
			*(int*)((nint)pInstDownload + 120) = 0;
			*(int*)((nint)pInstDownload + 124) = 
				(int)((uint)(*(int*)((nint)h + 112)) / *(ushort*)((nint)h + 100));
		}
		*(int*)((nint)pInstDownload + 112) = 16;
		*(int*)((nint)pInstDownload + 116) = 0;
		*(int*)((nint)pInstDownload + 128) = 3;
		return 1;
	}

	/// <summary>
	/// Builds a 64-byte wave download header. The offsets 24 and 56 written at 16 and 20 point at
	/// the format copy and the wave size stored below, and the 18-byte format copy at 36 ends at
	/// 54, before the size at 56. It returns 1 in every case.
	/// </summary>
	internal unsafe static int FillWaveDownload(directmidi.CSampleInstrument* h, 
		directmidi.CSampleInstrument.WAVE_DOWNLOAD* pWaveDownload, uint dwDLId, 
		tWAVEFORMATEX* pwfex, uint dwWaveSize, uint dwOverallSize)
	{
		memset(pWaveDownload, 0, 64u);
		*(int*)pWaveDownload = 2;
		*(int*)((nint)pWaveDownload + 12) = (int)dwOverallSize;
		*(int*)((nint)pWaveDownload + 4) = (int)dwDLId;
		*(int*)((nint)pWaveDownload + 8) = 2;
		*(int*)((nint)pWaveDownload + 16) = 24;
		*(int*)((nint)pWaveDownload + 20) = 56;
		*(int*)((nint)pWaveDownload + 32) = 1;
		MemoryCopy((void*)((nint)pWaveDownload + 36), pwfex, 18u);
		*(int*)((nint)pWaveDownload + 56) = (int)dwWaveSize;
		return 1;
	}

	/// <summary>
	/// The patch at offset 116 is what FillInstrumentDownload copies to offset 32 of the download
	/// block.
	/// </summary>
	internal unsafe static void SetPatch(directmidi.CSampleInstrument* h, uint dwPatch)
	{
		*(int*)((nint)h + 116) = (int)dwPatch;
	}

	internal unsafe static uint GetPatch(directmidi.CSampleInstrument* h)
	{
		return (uint)(*(int*)((nint)h + 116));
	}

	/// <summary>
	/// Any nonzero value turns on the loop fields in FillInstrumentDownload.
	/// </summary>
	internal unsafe static void SetLoop(directmidi.CSampleInstrument* h, int bLoop)
	{
		*(int*)((nint)h + 132) = bLoop;
	}

	/// <summary>
	/// The four tuning values go to offsets 136, 140, 142 and 144, which GetTuning reads back and
	/// FillInstrumentDownload copies out.
	/// </summary>
	internal unsafe static void SetTuning(directmidi.CSampleInstrument* h, 
		int lAttenuation, short sFineTune, ushort usUnityNote, uint fulOptions)
	{
		*(int*)((nint)h + 136) = lAttenuation;
		*(short*)((nint)h + 140) = sFineTune;
		*(ushort*)((nint)h + 142) = usUnityNote;
		*(int*)((nint)h + 144) = (int)fulOptions;
	}

	/// <summary>
	/// Reads back exactly the offsets SetTuning writes, with no conversion.
	/// </summary>
	internal unsafe static void GetTuning(directmidi.CSampleInstrument* h, 
		int* plAttenuation, short* psFineTune, ushort* pusUnityNote, uint* pfulOptions)
	{
		*plAttenuation = *(int*)((nint)h + 136);
		*psFineTune = *(short*)((nint)h + 140);
		*pusUnityNote = *(ushort*)((nint)h + 142);
		*(int*)pfulOptions = *(int*)((nint)h + 144);
	}

	/// <summary>
	/// Each destroy layer casts to its base and forwards until DestroyIteratorBase.
	/// </summary>
	internal unsafe static void DestroyPerformanceListIterator(std.PerformanceList.Iterator* h)
	{
		DestroyPerformanceListConstIterator((std.PerformanceList.ConstIterator*)h);
	}

	internal unsafe static void DestroyPerformanceListConstIterator(std.PerformanceList.ConstIterator* h)
	{
		DestroyPerformanceListIteratorBase((std.PerformanceListIteratorBase*)h);
	}

	internal unsafe static void DestroyPerformanceListIteratorBase(std.PerformanceListIteratorBase* h)
	{
		DestroyPerformanceListIteratorCore((std.PerformanceListIteratorCore*)h);
	}

	internal unsafe static void DestroyPerformanceListIteratorCore(std.PerformanceListIteratorCore* h)
	{
		DestroyIteratorBase((std._Iterator_base*)h);
	}

	[SpecialName]
	internal unsafe static std.PerformanceListIteratorBase* InitPerformanceListIteratorBase(std.PerformanceListIteratorBase* h, std.PerformanceListIteratorBase* s)
	{
		InitPerformanceListIteratorCore((std.PerformanceListIteratorCore*)h, (std.PerformanceListIteratorCore*)s);
		return h;
	}

	[SpecialName]
	internal unsafe static std.PerformanceListIteratorCore* InitPerformanceListIteratorCore(std.PerformanceListIteratorCore* h, std.PerformanceListIteratorCore* s)
	{
		IteratorInitFrom((std._Iterator_base*)h, (std._Iterator_base*)s);
		return h;
	}

	internal unsafe static std.PerformanceList.Iterator* AssignPerformanceListIterator(std.PerformanceList.Iterator* h, std.PerformanceList.Iterator* s)
	{
		AssignPerformanceListConstIterator((std.PerformanceList.ConstIterator*)h, (std.PerformanceList.ConstIterator*)s);
		return h;
	}

	[SpecialName]
	internal unsafe static std.PerformanceList.Iterator* InitPerformanceListIterator(std.PerformanceList.Iterator* h, std.PerformanceList.Iterator* s)
	{
		InitPerformanceListConstIterator((std.PerformanceList.ConstIterator*)h, (std.PerformanceList.ConstIterator*)s);
		return h;
	}

	internal unsafe static std.PerformanceList.ConstIterator* AssignPerformanceListConstIterator(std.PerformanceList.ConstIterator* h, std.PerformanceList.ConstIterator* s)
	{
		// The base assignment moves the container link, and then the node pointer at offset 8 is
		// copied separately.
		AssignPerformanceListIteratorBase((std.PerformanceListIteratorBase*)h, (std.PerformanceListIteratorBase*)s);
		*(int*)((nint)h + 8) = *(int*)((nint)s + 8);
		return h;
	}

	internal unsafe static std.PerformanceListIteratorBase* AssignPerformanceListIteratorBase(std.PerformanceListIteratorBase* h, std.PerformanceListIteratorBase* s)
	{
		AssignPerformanceListIteratorCore((std.PerformanceListIteratorCore*)h, (std.PerformanceListIteratorCore*)s);
		return h;
	}

	internal unsafe static std.PerformanceListIteratorCore* AssignPerformanceListIteratorCore(std.PerformanceListIteratorCore* h, std.PerformanceListIteratorCore* s)
	{
		IteratorAdopt((std._Iterator_base*)h, (std._Iterator_base*)s);
		return h;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsSetEmpty(std.PerformanceList* h)
	{
		int t;
		// The element count lives at offset 20, the same layout as the string list.
		if (*(int*)((nint)h + 20) == 0)
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	/// <summary>
	/// Same order as ClearStringList: iterators are orphaned and the sentinel made self-linked with
	/// a zero count before the old chain is walked and freed.
	/// </summary>
	internal unsafe static void ClearSet(std.PerformanceList* h)
	{
		OrphanPerformanceListIterators(h, h, 0);
		var head = *(std.PerformanceListNodeBase._Node**)((nint)h + 16);
		var s = *PerformanceListNextNode(head);
		*PerformanceListNextNode(head) = head;
		*PerformanceListPrevNode(head) = head;
		*(int*)((nint)h + 20) = 0;
		// The next pointer is read before the node is released, and the walk ends back at the
		// sentinel.
		while (s != head)
		{
			var t = *PerformanceListNextNode(s);
			DestroyPerformanceListNode((std.PerformanceListNodeAllocator*)((nint)h + 4), s);
			DeallocatePerformanceListNode((std.PerformanceListNodeAllocator*)((nint)h + 4), s, 1u);
			s = t;
		}
	}

	internal unsafe static std.PerformanceList.Iterator* InitPerformanceListIterator(std.PerformanceList.Iterator* h)
	{
		InitPerformanceListConstIterator((std.PerformanceList.ConstIterator*)h);
		return h;
	}

	internal unsafe static IDirectMusicPerformance8** GetSetNodeValue(std.PerformanceList.Iterator* h)
	{
		// Returns a pointer to the node's stored interface pointer, so callers can read it or
		// overwrite it in place.
		return GetPerformanceListConstIteratorValue((std.PerformanceList.ConstIterator*)h);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SetNodesNotEqual(std.PerformanceList.ConstIterator* h, std.PerformanceList.ConstIterator* _Right)
	{
		// Defined as the negation of PerformanceListConstIteratorsEqual, so it runs the same
		// compatibility check.
		int t;
		if (!PerformanceListConstIteratorsEqual(h, _Right))
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	internal unsafe static void DestroyPerformanceListBaseA(std.PerformanceListBaseA* h)
	{
		DestroyPerformanceListBaseB((std.PerformanceListBaseB*)h);
	}

	internal unsafe static void DestroyPerformanceListBaseB(std.PerformanceListBaseB* h)
	{
		DestroyPerformanceListNodeBase((std.PerformanceListNodeBase*)h);
	}

	internal unsafe static void DestroyPerformanceListNodeBase(std.PerformanceListNodeBase* h)
	{
		// The base layers end in ContainerBaseDestroy through ReleaseSetAllocator.
		ReleaseSetAllocator((std.PerformanceListContainerBase*)h);
	}

	internal unsafe static std.PerformanceListNodeBase._Node** PerformanceListNextNode(std.PerformanceListNodeBase._Node* _Pnode)
	{
		return (std.PerformanceListNodeBase._Node**)_Pnode;
	}

	internal unsafe static std.PerformanceListNodeBase._Node** PerformanceListPrevNode(std.PerformanceListNodeBase._Node* _Pnode)
	{
		return (std.PerformanceListNodeBase._Node**)((nint)_Pnode + 4);
	}

	/// <summary>
	/// Clears every node, then releases the sentinel's link slots, frees the sentinel and zeroes
	/// the head pointer at 16.
	/// </summary>
	internal unsafe static void ReleaseSet(std.PerformanceList* h)
	{
		ClearSet(h);
		var head = *(std.PerformanceListNodeBase._Node**)((nint)h + 16);
		DestroyPerformanceNodePointer((std.PerformanceListNodePtrAllocator*)((nint)h + 8), PerformanceListNextNode(head));
		DestroyPerformanceNodePointer((std.PerformanceListNodePtrAllocator*)((nint)h + 8), PerformanceListPrevNode(head));
		DeallocatePerformanceListNode((std.PerformanceListNodeAllocator*)((nint)h + 4), head, 1u);
		*(int*)((nint)h + 16) = 0;
	}

	internal unsafe static void ReleaseSetAllocator(std.PerformanceListContainerBase* h)
	{
		ContainerBaseDestroy((std._Container_base_secure*)h);
	}

	internal unsafe static std.PerformanceListAllocator* InitPerformanceListAllocator(std.PerformanceListAllocator* h)
	{
		return h;
	}

	[SpecialName]
	internal unsafe static std.PerformanceListAllocator* InitPerformanceListAllocator(std.PerformanceListAllocator* h, std.PerformanceListAllocator* s)
	{
		return h;
	}

	internal unsafe static void DeallocatePerformanceListNode(std.PerformanceListNodeAllocator* h, std.PerformanceListNodeBase._Node* _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static void DestroyPerformanceListNode(std.PerformanceListNodeAllocator* h, std.PerformanceListNodeBase._Node* _Ptr)
	{
		DestroyPerformanceListNodeObject(_Ptr);
	}

	internal unsafe static std.PerformanceList.Iterator* InitPerformanceListIterator(std.PerformanceList.Iterator* h, std.PerformanceListNodeBase._Node* _Pnode, 
		std.PerformanceList* _Plist)
	{
		InitPerformanceListConstIterator((std.PerformanceList.ConstIterator*)h, _Pnode, _Plist);
		return h;
	}

	internal unsafe static std.PerformanceList.Iterator* IncrementPerformanceListIterator(std.PerformanceList.Iterator* h)
	{
		IncrementPerformanceListConstIterator((std.PerformanceList.ConstIterator*)h);
		return h;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PerformanceListConstIteratorsEqual(std.PerformanceList.ConstIterator* h, std.PerformanceList.ConstIterator* _Right)
	{
		// CheckPerformanceListIteratorCompat runs before the node pointers at offset 8 are
		// compared.
		CheckPerformanceListIteratorCompat(h, _Right);
		int t;
		if (*(int*)((nint)h + 8) == *(int*)((nint)_Right + 8))
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	internal unsafe static std.PerformanceListNodeBase._Node* GetPerformanceListConstIteratorNode(std.PerformanceList.ConstIterator* h)
	{
		return *(std.PerformanceListNodeBase._Node**)((nint)h + 8);
	}

	internal unsafe static std.PerformanceListIteratorBase* InitPerformanceListIteratorBase(std.PerformanceListIteratorBase* h)
	{
		InitPerformanceListIteratorCore((std.PerformanceListIteratorCore*)h);
		return h;
	}

	internal unsafe static std.PerformanceListIteratorCore* InitPerformanceListIteratorCore(std.PerformanceListIteratorCore* h)
	{
		IteratorInit((std._Iterator_base*)h);
		return h;
	}

	internal unsafe static IDirectMusicPerformance8** PerformanceListNodeValue(std.PerformanceListNodeBase._Node* _Pnode)
	{
		// The stored interface pointer sits 8 bytes into a node, after the two links.
		return (IDirectMusicPerformance8**)((nint)_Pnode + 8);
	}

	internal unsafe static std.PerformanceListNodeBase._Node* AllocatePerformanceListNode(std.PerformanceListNodeAllocator* h, uint _Count)
	{
		// The allocator object is not consulted; the count goes straight to
		// AllocatePerformanceNodes.
		return AllocatePerformanceNodes(_Count, null);
	}

	internal unsafe static void ConstructPerformanceNodePointer(std.PerformanceListNodePtrAllocator* h, std.PerformanceListNodeBase._Node** _Ptr, 
		std.PerformanceListNodeBase._Node** _Val)
	{
		ConstructPerformanceNodePointerAt(_Ptr, _Val);
	}

	internal unsafe static void DestroyPerformanceNodePointer(std.PerformanceListNodePtrAllocator* h, std.PerformanceListNodeBase._Node** _Ptr)
	{
		DestroyPerformanceNodePointerAt(_Ptr);
	}

	internal unsafe static uint SetMaxSize(std.PerformanceList* h)
	{
		return SetMaxCount((std.PerformanceListAllocator*)((nint)h + 12));
	}

	internal unsafe static void ConstructPerformanceValue(std.PerformanceListAllocator* h, IDirectMusicPerformance8** _Ptr, IDirectMusicPerformance8** _Val)
	{
		ConstructPerformanceValueAt(_Ptr, _Val);
	}

	internal unsafe static std.PerformanceListContainerBase* InitPerformanceListContainerBase(std.PerformanceListContainerBase* h, std.PerformanceListAllocator* s)
	{
		ContainerBaseInit((std._Container_base_secure*)h);
		return h;
	}

	/// <summary>
	/// The test against 0 always picks the constant, so SetMaxSize reports 1073741823 nodes.
	/// </summary>
	internal unsafe static uint SetMaxCount(std.PerformanceListAllocator* h)
	{
		var s = 1073741823u;
		uint x;
		if (0u < s)
		{
			x = s;
		}
		else
		{
			x = 1u;
		}
		return x;
	}

	/// <summary>
	/// Empty, so destroying a node does not release the interface pointer it holds.
	/// </summary>
	internal unsafe static void DestroyPerformanceListNodeObject(std.PerformanceListNodeBase._Node* _Ptr)
	{
	}

	internal unsafe static std.PerformanceListNodePtrAllocator* InitPerformanceNodePtrAllocator(std.PerformanceListNodePtrAllocator* h, std.PerformanceListAllocator* s)
	{
		return h;
	}

	/// <summary>
	/// Copies the 4-byte link into the slot returned by PlacementNew, which is the slot itself.
	/// </summary>
	internal unsafe static void ConstructPerformanceNodePointerAt(std.PerformanceListNodeBase._Node** _Ptr, std.PerformanceListNodeBase._Node** _Val)
	{
		std.PerformanceListNodeBase._Node** h, s;
		var t = _Ptr;
		h = (std.PerformanceListNodeBase._Node**)PlacementNew(4u, t);
		if (h != null)
		{
			*(int*)h = *(int*)_Val;
			s = h;
		}
		else
		{
			s = null;
		}
	}

	internal unsafe static void DestroyPerformanceNodePointerAt(std.PerformanceListNodeBase._Node** _Ptr)
	{
	}

	internal unsafe static std.PerformanceListNodeAllocator* InitPerformanceNodeAllocator(std.PerformanceListNodeAllocator* h, std.PerformanceListAllocator* s)
	{
		return h;
	}

	/// <summary>
	/// Copies the interface pointer into the node slot as a raw value; no reference count call is
	/// made.
	/// </summary>
	internal unsafe static void ConstructPerformanceValueAt(IDirectMusicPerformance8** _Ptr, 
		IDirectMusicPerformance8** _Val)
	{
		IDirectMusicPerformance8** h, s;
		var t = _Ptr;
		h = (IDirectMusicPerformance8**)PlacementNew(4u, t);
		if (h != null)
		{
			*(int*)h = *(int*)_Val;
			s = h;
		}
		else
		{
			s = null;
		}
	}

	internal unsafe static void DestroyPerformanceListIterator2(std.PerformanceList.Iterator2* h)
	{
		DestroyPerformanceListConstIterator2((std.PerformanceList.ConstIterator2*)h);
	}

	internal unsafe static void DestroyPerformanceListConstIterator2(std.PerformanceList.ConstIterator2* h)
	{
		DestroyPerformanceListIteratorBase((std.PerformanceListIteratorBase*)h);
	}

	[SpecialName]
	internal unsafe static std.PerformanceList.Iterator2* InitPerformanceListIterator2(std.PerformanceList.Iterator2* h, std.PerformanceList.Iterator2* s)
	{
		InitPerformanceListConstIterator2((std.PerformanceList.ConstIterator2*)h, (std.PerformanceList.ConstIterator2*)s);
		return h;
	}

	internal unsafe static IDirectMusicPerformance8** GetPerformanceListIterator2Value(std.PerformanceList.Iterator2* h)
	{
		return GetPerformanceListConstIterator2Value((std.PerformanceList.ConstIterator2*)h);
	}

	internal unsafe static std.PerformanceList.Iterator2* IncrementPerformanceListIterator2(std.PerformanceList.Iterator2* h)
	{
		IncrementPerformanceListConstIterator2((std.PerformanceList.ConstIterator2*)h);
		return h;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PerformanceListConstIterators2NotEqual(std.PerformanceList.ConstIterator2* h, std.PerformanceList.ConstIterator2* _Right)
	{
		int t;
		if (!PerformanceListConstIterators2Equal(h, _Right))
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PerformanceListConstIterators2Equal(std.PerformanceList.ConstIterator2* h, std.PerformanceList.ConstIterator2* _Right)
	{
		// CheckPerformanceListIterator2Compat runs before the node pointers at offset 8 are
		// compared.
		CheckPerformanceListIterator2Compat(h, _Right);
		int t;
		if (*(int*)((nint)h + 8) == *(int*)((nint)_Right + 8))
		{
			t = 1;
		}
		else
		{
			t = 0;
		}
		return t != 0;
	}

	internal unsafe static std.PerformanceList.Iterator2* InitPerformanceListIterator2(std.PerformanceList.Iterator2* h, std.PerformanceListNodeBase._Node* _Pnode, 
		std.PerformanceList* _Plist)
	{
		InitPerformanceListConstIterator2((std.PerformanceList.ConstIterator2*)h, _Pnode, _Plist);
		return h;
	}

	internal unsafe static std.bidirectional_iterator_tag* PerformanceListIteratorCategory(
		std.bidirectional_iterator_tag* h, std.PerformanceList.Iterator2* s)
	{
		return h;
	}

	/// <summary>
	/// Returns log2(time) × 1200 in 16.16 fixed point: 2.0 gives 1 × 1200 × 65536 = 78643200. Zero,
	/// whose logarithm is undefined, maps to int.MinValue.
	/// </summary>
	internal static int ConvertTimeToCents(double nTime)
	{
		int s;
		if (nTime == 0.0)
		{
			s = int.MinValue;
		}
		else
		{
			s = (int)(Log(nTime) / Log(2.0) * 1200.0 * 65536.0);
		}
		return s;
	}

	/// <summary>
	/// Measures pitch from 440 Hz taken as cents 6900, in 16.16 fixed point: 440 gives 6900 × 65536
	/// = 452198400 and 880 gives 8100 × 65536 = 530841600.
	/// </summary>
	internal static int ConvertFrequencyToCents(double nFrequency)
	{
		return (int)((Log(nFrequency / 440.0) / Log(2.0)
			* 1200.0 + 6900.0) * 65536.0);
	}

	/// <summary>
	/// 200 × log10 of the ratio in 16.16 fixed point: equal voltages give 0 and a tenfold ratio
	/// gives 13107200. A zero voltage or zero reference gives 2147483648u, which the final cast
	/// turns into int.MinValue.
	/// </summary>
	internal static int ConvertVoltageToCentibels(double nVoltage, double nRefVoltage)
	{
		uint h;
		if (nVoltage != 0.0 && nRefVoltage != 0.0)
		{
			h = (uint)(int)(Log10(nVoltage / nRefVoltage) 
				* 200.0 * 65536.0);
		}
		else
		{
			h = 2147483648u;
		}
		return (int)h;
	}

	/// <summary>
	/// Scales by 10 and then by 65536: 50 percent gives 32768000.
	/// </summary>
	internal static int ConvertPercentToFixed(double nPercent)
	{
		return (int)(nPercent * 10.0 * 65536.0);
	}

	internal unsafe static CSoundManager* InitSoundManager(CSoundManager* h)
	{
		*(int*)h = 0;
		return h;
	}

	/// <summary>
	/// Zeroes the format pointer and the fields that ReleaseWaveFile and GetWaveDataSize read,
	/// including the flag at 128 that marks memory-backed data.
	/// </summary>
	internal unsafe static CWaveFile* InitWaveFile(CWaveFile* h)
	{
		*(int*)h = 0;
		*(int*)((nint)h + 4) = 0;
		*(int*)((nint)h + 144) = 0;
		*(int*)((nint)h + 48) = 0;
		*(int*)((nint)h + 128) = 0;
		return h;
	}

	/// <summary>
	/// Frees the format block only when the flag at 128 is zero and a pointer is present.
	/// Memory-backed data opened through OpenWaveData sets that flag because its format belongs to
	/// the caller.
	/// </summary>
	internal unsafe static void ReleaseWaveFile(CWaveFile* h)
	{
		CloseWaveFile(h);
		if (*(int*)((nint)h + 128) == 0 && *(int*)h != 0)
		{
			delete(*(void**)h);
			*(int*)h = 0;
		}
	}

	/// <summary>
	/// Keeps the caller's format and data pointers rather than copies and sets the flag at 128. The
	/// state is stored before the flag check, so even an unsupported dwFlags value, which returns a
	/// fixed failure code, leaves the object set up.
	/// </summary>
	internal unsafe static int OpenWaveData(CWaveFile* h, byte* pbData, uint ulDataSize, 
		tWAVEFORMATEX* pwfx, uint dwFlags)
	{
		*(tWAVEFORMATEX**)h = pwfx;
		*(int*)((nint)h + 140) = (int)ulDataSize;
		*(byte**)((nint)h + 132) = pbData;
		*(int*)((nint)h + 136) = *(int*)((nint)h + 132);
		*(int*)((nint)h + 128) = 1;
		int s;
		if (dwFlags != 1u)
		{
			s = -2147467263;
		}
		else
		{
			s = 0;
		}
		return s;
	}

	internal unsafe static uint GetWaveDataSize(CWaveFile* h)
	{
		// Returns the 32-bit size field at offset 48.
		return (uint)(*(int*)((nint)h + 48));
	}

	internal unsafe static char* FindLastWideChar(char* _Str, 
		[MarshalAs(UnmanagedType.U2)] char _Ch)
	{
		// Forwards to FindWideChar with the same arguments.
		return FindWideChar(_Str, _Ch);
	}

	/// <summary>
	/// Values that are 0 or already negative as int pass through unchanged. Positive codes keep
	/// their low 16 bits and gain 0x70000 and the top bit, so 5 becomes 0x80070005.
	/// </summary>
	internal static int HRESULT_FROM_WIN32(uint x)
	{
		uint s;
		if ((int)x <= 0)
		{
			s = x;
		}
		else
		{
			s = (x & 65535u) | 458752u | 2147483648u;
		}
		return (int)s;
	}

	internal unsafe static int MessageBox(HWND__* hWnd, char* lpText, char* lpCaption, 
		uint uType)
	{
		// Forwards to MessageBoxW, so strings are UTF-16 and the button code comes back as it is.
		return MessageBoxW(hWnd, lpText, lpCaption, uType);
	}

	/// <summary>
	/// The byte count includes the terminator: "hello" gives (5 + 1) × 2 = 12 bytes. A null value
	/// returns E_INVALIDARG without touching the registry, and any failing status from
	/// RegSetValueExW becomes E_FAIL.
	/// </summary>
	internal unsafe static int DXUtil_WriteStringRegKey(HKEY__* hKey, char* strRegName, 
		char* strValue)
	{
		int h;
		if (!((nint)strValue != 0))
		{
			h = E_INVALIDARG;
		}
		else
		{
			var size = (wcslen(strValue) + 1u) * 2u;
			if (RegSetValueExW(hKey, strRegName, 0u, 1u, (byte*)strValue, size) != 
				0)
			{
				h = E_FAIL;
			}
			else
			{
				h = 0;
			}
		}
		return h;
	}

	/// <summary>
	/// Converts with code page 0 and length -1, so the terminator is included. The last slot is
	/// then zeroed so the result is terminated even when truncated: with cchDestChar 4, index 3 is
	/// set to 0. A zero conversion count gives E_FAIL.
	/// </summary>
	internal unsafe static int DXUtil_ConvertAnsiStringToWideCch(char* wstrDestination, 
		sbyte* strSource, int cchDestChar)
	{
		int h;
		if (wstrDestination == null || strSource == null || cchDestChar < 1)
		{
			h = E_INVALIDARG;
		}
		else
		{
			var num = MultiByteToWideChar(0u, 0u, strSource, -1, wstrDestination, 
				cchDestChar);
			*(ushort*)((nint)wstrDestination + 
				(cchDestChar - 1) * 2) = 0;
			if (num == 0)
			{
				h = E_FAIL;
			}
			else
			{
				h = 0;
			}
		}
		return h;
	}

	/// <summary>
	/// Mirrors the ANSI-to-wide case: length -1 includes the terminator, the byte at cchDestChar -
	/// 1 is forced to 0, and a zero return from WideCharToMultiByte becomes E_FAIL.
	/// </summary>
	internal unsafe static int DXUtil_ConvertWideStringToAnsiCch(sbyte* strDestination, 
		char* wstrSource, int cchDestChar)
	{
		int h;
		if (strDestination == null || wstrSource == null || cchDestChar < 1)
		{
			h = E_INVALIDARG;
		}
		else
		{
			var num = WideCharToMultiByte(0u, 0u, wstrSource, -1, strDestination, 
				cchDestChar, null, null);
			*(sbyte*)((nint)strDestination + 
				(cchDestChar - 1)) = 0;
			if (num == 0)
			{
				h = E_FAIL;
			}
			else
			{
				h = 0;
			}
		}
		return h;
	}

	/// <summary>
	/// Generic strings are UTF-16 here, so after the same argument check this is a wide-to-ANSI
	/// conversion.
	/// </summary>
	internal unsafe static int DXUtil_ConvertGenericStringToAnsiCch(sbyte* strDestination, 
		char* tstrSource, int cchDestChar)
	{
		int h;
		if (strDestination == null || tstrSource == null || cchDestChar < 1)
		{
			h = E_INVALIDARG;
		}
		else
		{
			h = DXUtil_ConvertWideStringToAnsiCch(strDestination, tstrSource, 
				cchDestChar);
		}
		return h;
	}

	/// <summary>
	/// Copies up to cchDestChar units with CopyWideStrCount and then zeroes the last slot, so a
	/// source that fills the buffer loses its final character to the terminator.
	/// </summary>
	internal unsafe static int DXUtil_ConvertGenericStringToWideCch(char* wstrDestination, 
		char* tstrSource, int cchDestChar)
	{
		int h;
		if (wstrDestination == null || tstrSource == null || cchDestChar < 1)
		{
			h = E_INVALIDARG;
		}
		else
		{
			CopyWideStrCount(wstrDestination, tstrSource, (uint)cchDestChar);
			*(ushort*)((nint)wstrDestination + 
				(cchDestChar - 1) * 2) = 0;
			h = 0;
		}
		return h;
	}

	/// <summary>
	/// Generic strings are UTF-16 here, so this is an ANSI-to-wide conversion after the same
	/// argument check.
	/// </summary>
	internal unsafe static int DXUtil_ConvertAnsiStringToGenericCch(char* tstrDestination, 
		sbyte* strSource, int cchDestChar)
	{
		int h;
		if (tstrDestination == null || strSource == null || cchDestChar < 1)
		{
			h = E_INVALIDARG;
		}
		else
		{
			h = DXUtil_ConvertAnsiStringToWideCch(tstrDestination, strSource, 
				cchDestChar);
		}
		return h;
	}

	/// <summary>
	/// Same copy-and-terminate rule as DXUtil_ConvertGenericStringToWideCch.
	/// </summary>
	internal unsafe static int DXUtil_ConvertWideStringToGenericCch(char* tstrDestination, 
		char* wstrSource, int cchDestChar)
	{
		int h;
		if (tstrDestination == null || wstrSource == null || cchDestChar < 1)
		{
			h = E_INVALIDARG;
		}
		else
		{
			CopyWideStrCount(tstrDestination, wstrSource, (uint)cchDestChar);
			*(ushort*)((nint)tstrDestination + 
				(cchDestChar - 1) * 2) = 0;
			h = 0;
		}
		return h;
	}

	/// <summary>
	/// Reference lists always store 4-byte entries whatever BytesPerEntry says. The data pointer at
	/// 4, count at 12 and field at 16 start at zero; the type sits at 0 and the entry width at 8.
	/// </summary>
	internal unsafe static CArrayList* InitArrayList(CArrayList* h, ArrayListType Type, 
		uint BytesPerEntry)
	{
		if (Type == ArrayListType.AL_REFERENCE)
		{
			BytesPerEntry = 4u;
		}
		*(int*)h = (int)Type;
		*(int*)((nint)h + 4) = 0;
		*(int*)((nint)h + 8) = (int)BytesPerEntry;
		*(int*)((nint)h + 12) = 0;
		*(int*)((nint)h + 16) = 0;
		return h;
	}

	/// <summary>
	/// Frees the data block only if one was allocated; the fields are not reset afterwards.
	/// </summary>
	internal unsafe static void ReleaseArrayList(CArrayList* h)
	{
		if (*(int*)((nint)h + 4) != 0)
		{
			delete(*(void**)((nint)h + 4));
		}
	}

	/// <summary>
	/// Entry must be below the current count. The count drops first, and then the entries after
	/// Entry slide down one slot. With count 5, Entry 1 and 4-byte entries, the new count is 4 and
	/// (4 - 1) × 4 = 12 bytes move from entry 2 to entry 1.
	/// </summary>
	internal unsafe static void RemoveArrayEntry(CArrayList* h, uint Entry)
	{
		*(int*)((nint)h + 12) = *(int*)((nint)h 
			+ 12) - 1;
		var s = (byte*)(*(int*)((nint)h + 4) + 
			(int)Entry * *(int*)((nint)h + 8));
		memmove(s, (void*)((nint)s + *(int*)((nint)h + 8)), ((uint)(*(int*)((nint)h + 12)) - Entry) * (uint)(*(int*)((nint)h + 8)));
	}

	/// <summary>
	/// Type 0 compares each entry's bytes with pEntryData over the entry width. Any other type
	/// compares the address from GetArrayEntry with pEntryData. It returns at the first match and
	/// is false for an empty list.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ArrayListContains(CArrayList* h, void* pEntryData)
	{
		for (uint s = 0u; s < (uint)(*(int*)((nint)h + 12)); s++)
		{
			if (*(int*)h == 0)
			{
				if (memcmp(GetArrayEntry(h, s), pEntryData, (uint)(*(int*)((nint)h + 8))) == 0)
				{
					return true;
				}
			}
			else if ((nint)GetArrayEntry(h, s) == (nint)pEntryData)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Wide destinations hold 2 bytes per character, so the byte size is halved before the
	/// count-based call: 256 bytes give 128 characters.
	/// </summary>
	internal unsafe static int DXUtil_ConvertAnsiStringToWideCb(char* wstrDestination, 
		sbyte* strSource, int cbDestChar)
	{
		return DXUtil_ConvertAnsiStringToWideCch(wstrDestination, strSource,
			(int)((uint)cbDestChar / 2u));
	}

	/// <summary>
	/// ANSI destinations use one byte per character, so the byte size is already a character count
	/// and passes through.
	/// </summary>
	internal unsafe static int DXUtil_ConvertWideStringToAnsiCb(sbyte* strDestination, 
		char* wstrSource, int cbDestChar)
	{
		return DXUtil_ConvertWideStringToAnsiCch(strDestination, wstrSource,
			cbDestChar);
	}

	/// <summary>
	/// Also an ANSI destination, so the byte count goes through unchanged.
	/// </summary>
	internal unsafe static int DXUtil_ConvertGenericStringToAnsiCb(sbyte* strDestination, 
		char* tstrSource, int cbDestChar)
	{
		return DXUtil_ConvertGenericStringToAnsiCch(strDestination, tstrSource,
			cbDestChar);
	}

	/// <summary>
	/// The destination is UTF-16, so the byte count is halved.
	/// </summary>
	internal unsafe static int DXUtil_ConvertGenericStringToWideCb(char* wstrDestination, 
		char* tstrSource, int cbDestChar)
	{
		return DXUtil_ConvertGenericStringToWideCch(wstrDestination, tstrSource,
			(int)((uint)cbDestChar / 2u));
	}

	internal unsafe static int DXUtil_ConvertAnsiStringToGenericCb(char* tstrDestination, 
		sbyte* strSource, int cbDestChar)
	{
		return DXUtil_ConvertAnsiStringToGenericCch(tstrDestination, strSource,
			(int)((uint)cbDestChar / 2u));
	}

	internal unsafe static int DXUtil_ConvertWideStringToGenericCb(char* tstrDestination, 
		char* wstrSource, int cbDestChar)
	{
		return DXUtil_ConvertWideStringToGenericCch(tstrDestination, wstrSource,
			(int)((uint)cbDestChar / 2u));
	}

	/// <summary>
	/// The destination size is in bytes and is halved to UTF-16 characters before the count-based
	/// read.
	/// </summary>
	internal unsafe static int DXUtil_ReadStringRegKeyCb(HKEY__* hKey, char* strRegName, 
		char* strDest, uint cbDest, char* strDefault)
	{
		return DXUtil_ReadStringRegKeyCch(hKey, strRegName, strDest, cbDest / 2u,
			strDefault);
	}

	/// <summary>
	/// Halves the byte size into UTF-16 characters for the count-based formatter.
	/// </summary>
	internal unsafe static int DXUtil_ConvertGUIDToStringCb(_GUID* pGuidSrc, char* strDest, 
		int cbDestChar)
	{
		return DXUtil_ConvertGUIDToStringCch(pGuidSrc, strDest,
			(int)((uint)cbDestChar / 2u));
	}

	internal unsafe static int DXUtil_GetDXSDKMediaPathCb(char* szDest, int cbDest)
	{
		return DXUtil_GetDXSDKMediaPathCch(szDest, (int)((uint)cbDest / 2u));
	}

	internal unsafe static int DXUtil_FindMediaFileCb(char* szDestPath, int cbDest, 
		char* strFilename)
	{
		return DXUtil_FindMediaFileCch(szDestPath, (int)((uint)cbDest / 2u), strFilename);
	}

	/// <summary>
	/// uint.MaxValue is the value meaning DllMain is not running; any other value means it is.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInDllMain()
	{
		int s;
		if (__native_dllmain_reason != uint.MaxValue)
		{
			s = 1;
		}
		else
		{
			s = 0;
		}
		return s != 0;
	}

	/// <summary>
	/// Reason 1 is checked here as the process-attach case and reason 0 below as detach.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDllProcessAttach()
	{
		int s;
		if (__native_dllmain_reason == 1u)
		{
			s = 1;
		}
		else
		{
			s = 0;
		}
		return s != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDllProcessDetach()
	{
		int s;
		if (__native_dllmain_reason == 0u)
		{
			s = 1;
		}
		else
		{
			s = 0;
		}
		return s != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsVcclritRunning()
	{
		int s;
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			s = 1;
		}
		else
		{
			s = 0;
		}
		return s != 0;
	}

	/// <summary>
	/// Startup may run outside DllMain, while vcclrit is running, or inside DllMain only for
	/// reasons other than process attach or detach.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShouldRunStartup()
	{
		bool h;
		if (!IsInDllMain())
		{
			h = true;
		}
		else if (IsVcclritRunning())
		{
			h = true;
		}
		else
		{
			int s;
			if (!IsDllProcessAttach() && !IsDllProcessDetach())
			{
				s = 1;
			}
			else
			{
				s = 0;
			}
			h = s != 0;
		}
		return h;
	}

	/// <summary>
	/// Returns 0 whatever the cookie is.
	/// </summary>
	internal unsafe static int ReturnCookie(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// False when shutdown has not started or is pending, and also there is no exit count, startup
	/// is complete or the native startup state is past uninitialized. Every other combination gives
	/// true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsRuntimeStarted()
	{
		int h;
		if ((!HasShutdownStarted() || ShutdownPending) 
			&& (!HasExitCount() || StartupComplete || __native_startup_state != __enative_startup_state.__uninitialized))
		{
			h = 0;
		}
		else
		{
			h = 1;
		}
		return h != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsCdlActive()
	{
		// Reports the ModuleLoaded flag as it is.
		return ModuleLoaded;
	}

	/// <summary>
	/// Clearing this makes OnProcessExit skip its work until the count is set again.
	/// </summary>
	internal static void ResetExitCount()
	{
		ExitCount = 0;
	}

	internal static void ResetInitCount()
	{
		InitCount = 0;
	}

	internal static void ResetExitRequested()
	{
		ExitRequested = false;
	}

	/// <summary>
	/// The Reset methods from here down only return their State field to Nothing; none of them runs
	/// any callback.
	/// </summary>
	internal static void ResetLoadState()
	{
		LoadState = CrtImplementationDetails.Progress.State.Nothing;
	}

	internal static void ResetShutdownState()
	{
		ShutdownState = CrtImplementationDetails.Progress.State.Nothing;
	}

	internal static void ResetUnloadState()
	{
		UnloadState = CrtImplementationDetails.Progress.State.Nothing;
	}

	internal static void ResetInitState()
	{
		InitState = CrtImplementationDetails.Progress.State.Nothing;
	}

	/// <summary>
	/// Stores the message in the native handle first, so an error report made from it afterwards
	/// names this stage, and then marks initialization as failed.
	/// </summary>
	internal unsafe static void ReportAppDomainInitFailure(CrtImplementationDetails.LanguageSupport* h)
	{
		SetNativeHandleTarget((NativeHandle*)h, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		MarkInitializationFailed();
	}

	/// <summary>
	/// The handle message is changed before registration, so an exception during
	/// RegisterUnloadHandler is reported with this stage's text; OnProcessExit becomes the handler.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* h)
	{
		EventHandler method = null;
		SetNativeHandleTarget((NativeHandle*)h, "The C++ module failed to load during registration for the unload events.\n");
		method = new EventHandler(OnProcessExit);
		RegisterUnloadHandler(method);
	}

	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the exit callback and clears ShutdownPending. _cexit runs only if the C runtime was
	/// initialised, after which the startup state and flag go back to uninitialized.
	/// StartupComplete is cleared in every case, and the result is always 0.
	/// </summary>
	internal unsafe static int OnDomainUnload(void* cookie)
	{
		Debug.Assert(AppDomain.CurrentDomain.IsDefaultAppDomain(), "This function must be called in the default domain");
		_exit_callback();
		ShutdownPending = false;
		if (CRuntimeInitialized)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			CRuntimeInitialized = false;
		}
		StartupComplete = false;
		return 0;
	}

	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void OnProcessExit(object source, EventArgs arguments)
	{
		// The swap on InitCount makes only the first caller that sees a nonzero ExitCount proceed;
		// later calls find 1 and return.
		if (ExitCount != 0 && Interlocked.Exchange(ref InitCount, 1) == 0)
		{
			// The pending count is decremented before the callback runs, and only the caller that
			// brings it to zero finishes process exit.
			bool lastPending = Interlocked.Decrement(ref PendingCallbacks) == 0;
			RunAppExitCallback();
			if (lastPending)
			{
				FinishProcessExit();
			}
		}
	}

	/// <summary>
	/// Undoes StartRuntime's pending increment and runs the exit callback. Any exception raised
	/// while doing so is chained to the original startup exception instead of replacing it.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void HandleStartupFailure(CrtImplementationDetails.LanguageSupport* h, Exception innerException)
	{
		try
		{
			bool lastPending = Interlocked.Decrement(ref PendingCallbacks) == 0;
			RunAppExitCallback();
			if (lastPending)
			{
				FinishProcessExit();
			}
		}
		catch (Exception ex)
		{
			ChainExceptions(innerException, ex);
		}
		catch
		{
			ChainExceptions(innerException, null);
		}
	}

	/// <summary>
	/// Records a stage message, raises the pending-callback count and runs InitializeRuntime. On
	/// any failure it undoes the count only if the increment happened, then reports the error with
	/// the stored stage message.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void StartRuntime(CrtImplementationDetails.LanguageSupport* h)
	{
		bool lockTaken;
		lockTaken = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetNativeHandleTarget((NativeHandle*)h, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The increment and the lockTaken flag are set inside a finally of an empty try in a
			// constrained region, so both happen together and the catch below can tell whether the
			// count needs undoing.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref PendingCallbacks);
				lockTaken = true;
			}
			InitializeRuntime(h);
		}
		catch (Exception ex)
		{
			if (lockTaken)
			{
				HandleStartupFailure(h, ex);
			}
			ReportErrorWithException(GetNativeHandleTarget((NativeHandle*)h), ex);
		}
		catch
		{
			if (lockTaken)
			{
				HandleStartupFailure(h, null);
			}
			ReportErrorWithException(GetNativeHandleTarget((NativeHandle*)h), null);
		}
	}

	/// <summary>
	/// Gives the language-support object an empty GCHandle that the startup methods later fill with
	/// stage messages.
	/// </summary>
	internal unsafe static CrtImplementationDetails.LanguageSupport* AllocateLanguageSupport(CrtImplementationDetails.LanguageSupport* h)
	{
		AllocateNativeHandle((NativeHandle*)h);
		return h;
	}

	internal unsafe static void ReleaseLanguageSupport(CrtImplementationDetails.LanguageSupport* h)
	{
		FreeNativeHandle((NativeHandle*)h);
	}

	/// <summary>
	/// Creates a handle with no target; SetNativeHandleTarget fills it and FreeNativeHandle
	/// releases it.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static NativeHandle* AllocateNativeHandle(NativeHandle* h)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(void**)h = value.ToPointer();
		return h;
	}

	/// <summary>
	/// Frees the handle rebuilt from the stored 32-bit value and zeroes the slot.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeNativeHandle(NativeHandle* h)
	{
		GCHandle.FromIntPtr(new IntPtr(*(int*)h)).Free();
		*(int*)h = 0;
	}

	/// <summary>
	/// Replaces the handle's target string in place; no new handle is allocated.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static NativeHandle* SetNativeHandleTarget(NativeHandle* h, string t)
	{
		var gchandle = (GCHandle)new IntPtr(*(int*)h);
		gchandle.Target = t;
		return h;
	}

	/// <summary>
	/// The cast to string throws if the handle holds another type, and an unset handle gives null.
	/// </summary>
	internal unsafe static string GetNativeHandleTarget(NativeHandle* h)
	{
		return (string)((GCHandle)new IntPtr(*(int*)h)).Target;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static int FilterUnhandledException(_EXCEPTION_POINTERS* pExPtrs)
	{
		// The exception code is the record's first field. One specific code calls terminate();
		// every other code returns 0 without further action.
		EHExceptionRecord* ptr = *(EHExceptionRecord**)pExPtrs;
		if (*(int*)ptr == -529697949)
		{
			terminate();
		}
		return 0;
	}

	/// <summary>
	/// The handle is returned boxed as a ValueType, and null means no lock object is stored.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ValueType GetStoredObject()
	{
		ValueType result;
		if (StoredObjectHandle != null)
		{
			result = GCHandle.FromIntPtr(new IntPtr(StoredObjectHandle));
		}
		else
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// The old handle value is dropped before StoreLockObject stores the new object.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void SetStoredObject(object value)
	{
		StoredObjectHandle = null;
		StoreLockObject(value);
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasLockObject()
	{
		int result;
		if (GetLockObject() != null)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	/// <summary>
	/// The first call creates the lock object and starts the count at 1, and each later call adds
	/// 1. Two acquires therefore need two ReleaseInitLock calls before the object is destroyed.
	/// </summary>
	[DebuggerStepThrough]
	internal static void AcquireInitLock()
	{
		if (!HasLockObject())
		{
			SetStoredObject(new object());
			LockRefCount = 0;
		}
		LockRefCount++;
	}

	/// <summary>
	/// The lock object is destroyed only when the count reaches zero, and both assertions are
	/// active because DEBUG is defined.
	/// </summary>
	[DebuggerStepThrough]
	internal static void ReleaseInitLock()
	{
		Debug.Assert(LockRefCount > 0, "Reference count must be greater than zero");
		LockRefCount--;
		if (LockRefCount == 0)
		{
			Debug.Assert(HasLockObject(), "Lock must be initialized");
			DestroyLockObject();
		}
	}

	[DebuggerStepThrough]
	internal static void EnterLock()
	{
		// Monitor.Enter on the shared lock object; a matching ExitLock on the same thread is
		// required.
		Monitor.Enter(GetLockObject());
	}

	[DebuggerStepThrough]
	internal static void ExitLock()
	{
		Monitor.Exit(GetLockObject());
	}

	/// <summary>
	/// Returns false without waiting when no lock object exists, so callers can skip locked work
	/// before initialisation.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		bool result = false;
		if (HasLockObject())
		{
			EnterLock();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Exits only if a lock object still exists, so it returns false after the object has been
	/// destroyed.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		bool result = false;
		if (HasLockObject())
		{
			ExitLock();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Acquires a reference and then reports whether the lock object exists.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitLockAndAcquire()
	{
		AcquireInitLock();
		return HasLockObject();
	}

	/// <summary>
	/// Drops one reference; when it is the last, the lock object is destroyed.
	/// </summary>
	[DebuggerStepThrough]
	internal static void ReleaseInitLockCount()
	{
		ReleaseInitLock();
	}

	/// <summary>
	/// Appends func to an at-exit table whose begin and end live only in encoded form. It returns 0
	/// once func is stored and -1 for a null func, when no lock object exists, or when allocation
	/// fails. The size and both pointers are written back only after a successful append.
	/// </summary>
	internal unsafe static int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, 
		delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
	{
		int result;
		delegate*<void> added = null;
		if (func == null)
		{
			result = -1;
		}
		else
		{
			if (TryEnterLock())
			{
				try
				{
					var begin = (delegate*<void>*)_decode_pointer(*__ponexitbegin_e);
					var end = (delegate*<void>*)_decode_pointer(*__ponexitend_e);
					// The table is full when the filled slots exceed size - 1; with size 32 and 32
					// filled slots, 31 < 32 triggers growth.
					if ((uint)(*(int*)__pexit_list_size - 1) 
						< 
						(nuint)((nint)end - (nint)begin) / unchecked((nuint)(nint)4))
					{
						try
						{
							uint extra;
							// The table grows by size × 4 bytes, capped at 2048, and the slot
							// count by size, capped at 512. Size 32 becomes 64 slots in 256 bytes,
							// and size 600 becomes 1112 slots in 4448 bytes, so bytes and slots
							// stay in step.
							if ((uint)(*(int*)__pexit_list_size * 4) < 2048u)
							{
								extra = (uint)(*(int*)__pexit_list_size * 4);
							}
							else
							{
								extra = 2048u;
							}
							var newSize = 
								new IntPtr(*(int*)__pexit_list_size * 4 + (int)extra);
							var oldBlock = new IntPtr(begin);
							var newBlock = Marshal.ReAllocHGlobal(oldBlock, newSize);
							// The end pointer is rebuilt at the same byte distance from the new
							// block, because ReAllocHGlobal may move the data.
							end = (delegate*<void>*)((nint)newBlock.ToPointer() + 
								(nint)end - (nint)begin);
							begin = (delegate*<void>*)newBlock.ToPointer();
							uint grow;
							if (512u < (uint)(*(int*)__pexit_list_size))
							{
								grow = 512u;
							}
							else
							{
								grow = (uint)(*(int*)__pexit_list_size);
							}
							*(int*)__pexit_list_size = *(int*)__pexit_list_size + (int)grow;
						}
						catch (OutOfMemoryException)
						{
							var newSize = 
								new IntPtr(*(int*)__pexit_list_size * 4 + 8);
							var oldBlock = new IntPtr(begin);
							var newBlock = Marshal.ReAllocHGlobal(oldBlock, newSize);
							end = (delegate*<void>*)((nint)newBlock.ToPointer() + 
								(nint)end - (nint)begin);
							begin = (delegate*<void>*)newBlock.ToPointer();
							*(int*)__pexit_list_size = *(int*)__pexit_list_size + 2;
						}
					}
					*end = func;
					// Advances the end by one 4-byte slot after storing func, and the new begin
					// and end are encoded again before they are stored.
					end = (delegate*<void>*)((nint)end + 4);
					added = func;
					*__ponexitbegin_e = (delegate*<void>*)_encode_pointer(begin);
					*__ponexitend_e = (delegate*<void>*)_encode_pointer(end);
				}
				catch (OutOfMemoryException)
				{
				}
				finally
				{
					TryExitLock();
				}
			}
			// added is set only after func is stored, so any earlier exit or failure returns -1.
			result = (added != null) ? 0 : -1;
		}
		return result;
	}

	/// <summary>
	/// Starts the process-wide table with a 128-byte block, 32 slots, where begin equals end for an
	/// empty table. It returns 1 only when a lock object exists afterwards.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		Debug.Assert(AppDomain.CurrentDomain.IsDefaultAppDomain(), "This function must be called in the default domain");
		var result = 0;
		if (InitLockAndAcquire())
		{
			var block = Marshal.AllocHGlobal(128);
			AtExitBeginPointer = (delegate*<void>*)_encode_pointer(block.ToPointer());
			AtExitEndPointer = AtExitBeginPointer;
			AtExitListSize = 32u;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same 128-byte, 32-slot start for the app-domain table, but it returns 1 even when no lock
	/// object exists and the table is left unset.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		if (InitLockAndAcquire())
		{
			var block = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(block.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		// Uses the module that contains ThisModule, so the tokens resolved below must belong to
		// it.
		return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the incoming value as a metadata token for a method in this module, resolves it and
	/// returns that method's native entry point as a callable function pointer.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		var moduleHandle = GetThisModuleHandle();
		var methodHandle = moduleHandle.ResolveMethodHandle((int)(nint)(void*)methodToken);
		var functionPointer = methodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
