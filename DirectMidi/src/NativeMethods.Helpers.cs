/*
 * Provides managed implementations of native helpers and works directly on the 32-bit layouts,
 * reading and writing 4-byte slots at fixed byte offsets. String helpers copy into wide buffers
 * whose size the caller gives in bytes or characters. COM holders keep one reference in their
 * first slot and zero that slot after releasing it, so most destructors reduce to
 * ReleaseComPointer on the right offset. Iterators of the string list and of the performance list
 * share a single layout, so the performance and ConstIterator2 variants cast and forward to the
 * string-list code. Start-up sets the CRT progress flags in a fixed order, and shutdown runs the
 * exit lists in reverse.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The native helpers that the wrapper calls beside those in NativeMethods.cs: string and memory
/// helpers, COM pointers, list iterators, CRT start-up and the native destructors.
/// </summary>
internal partial class NativeMethods
{
	/// <summary>
	/// Copies a string into a wide buffer of cb bytes, cut to fit and always terminated.
	/// </summary>
	internal unsafe static void StringToWide(char* buffer, uint cb, string value)
	{
		// Leaves room for the terminator: cb bytes hold cb/2 characters, one of which is the
		// terminator. For example, cb = 10 gives 5 slots, so "abcdefg" is cut to "abcd" plus the
		// terminator. A null value is treated as empty.
		int count = Math.Min((value ?? "").Length, (int)(cb / 2u) - 1);
		for (int i = 0; i < count; i++)
		{
			buffer[i] = value[i];
		}
		buffer[count] = '\0';
	}

	internal unsafe static void* @new(uint size)
	{
		// All native blocks come from this allocator, for example the exception block in Checked.
		return AllocateMemory(size);
	}
}

internal enum __enative_startup_state
{
	__uninitialized,
	__initializing,
	__initialized
}

internal partial class NativeMethods
{
	/// <summary>
	/// Both are negative HRESULTs, so Checked treats them as failures.
	/// </summary>
	internal const int E_INVALIDARG = -2147024809;
	internal const int E_FAIL = -2147467259;

	/// <summary>
	/// Interface IDs for the DirectSound effect interfaces, converted once when the type loads into
	/// the native 16-byte GUID layout.
	/// </summary>
	internal static readonly _GUID IID_IDirectSoundFXGargle = ToNativeGuid("d616f352-d622-11ce-aac5-0020af0b99a3");
	internal static readonly _GUID IID_IDirectSoundFXChorus = ToNativeGuid("880842e3-145f-43e6-a934-a71806e50547");
	internal static readonly _GUID IID_IDirectSoundFXFlanger = ToNativeGuid("903e9878-2c92-4072-9b2c-ea68f5396783");
	internal static readonly _GUID IID_IDirectSoundFXEcho = ToNativeGuid("8bd28edf-50db-4e92-a2bd-445488d1ed42");
	internal static readonly _GUID IID_IDirectSoundFXDistortion = ToNativeGuid("8ecf4326-455f-4d8b-bda9-8d5d3e9e3e0b");
	internal static readonly _GUID IID_IDirectSoundFXCompressor = ToNativeGuid("4bbd1154-62f6-4e2c-a15c-d3b6c417f7a0");
	internal static readonly _GUID IID_IDirectSoundFXParamEq = ToNativeGuid("c03ca9fe-fe90-4204-8078-82334cd177da");
	internal static readonly _GUID IID_IDirectSoundFXWavesReverb = ToNativeGuid("46858c3a-0dc6-45e3-b760-d4eef16cb325");
	internal static readonly _GUID IID_IDirectSoundFXI3DL2Reverb = ToNativeGuid("4b166a6a-0d66-43f3-80e3-ee6280dee1a4");

	// CRT start-up state: not loaded through DllMain, so both reasons stay at uint.MaxValue.
	internal static uint __native_dllmain_reason = uint.MaxValue;
	internal static uint __native_vcclrit_reason = uint.MaxValue;
	/// <summary>
	/// The remaining fields are CRT start-up and shutdown flags that InitializeRuntime and
	/// MarkInitializationFailed set.
	/// </summary>
	internal static __enative_startup_state __native_startup_state;
	internal static bool CRuntimeInitialized;
	internal static bool ModuleLoaded;
	internal static bool ShutdownPending;
	internal static bool StartupComplete;
	internal static int PendingCallbacks;
	/// <summary>
	/// These two bound the process exit list that _exit_callback runs. They hold encoded pointers,
	/// which RunExitList passes through _decode_pointer.
	/// </summary>
	internal static unsafe delegate*<void>* AtExitBeginPointer;
	internal static unsafe delegate*<void>* AtExitEndPointer;
	internal static uint AtExitListSize;

	/// <summary>
	/// Guid.ToByteArray writes the first three GUID fields little-endian, which matches the
	/// in-memory layout of a native GUID on x86, so the 16 bytes can be copied in unchanged.
	/// </summary>
	private static unsafe _GUID ToNativeGuid(string text)
	{
		_GUID result;
		byte[] bytes = new Guid(text).ToByteArray();
		Marshal.Copy(bytes, 0, (IntPtr)(&result), 16);
		return result;
	}

	/// <summary>
	/// Turns a failed HRESULT into the library's CDMusicException, as the native classes do.
	/// </summary>
	internal unsafe static int Checked(int hr, string method)
	{
		// A negative value means failure. Success codes, including positive ones, are returned
		// unchanged so the caller can test them.
		if (hr < 0)
		{
			// 1800 bytes, the full size of the native exception. The method name is pinned only
			// while InitDMusicException reads it.
			var ex = (directmidi.CDMusicException*)@new(1800u);
			fixed (char* name = method)
			{
				InitDMusicException(ex, name, hr, 0);
			}
			// The managed exception is built from the native block first, and the block is deleted
			// before the throw so it is not leaked.
			var managed = new DirectMidi.CDMusicException(ex);
			delete(ex);
			throw managed;
		}
		return hr;
	}

	/// <summary>
	/// Writes "method: error (description)" into the message buffer at 1024, 256 wide characters.
	/// </summary>
	internal unsafe static void FormatDMusicExceptionMessage(directmidi.CDMusicException* h)
	{
		// Reads the HRESULT stored at 1536. The error name and description come from the DirectX
		// error-string functions, and 512 bytes gives 256 characters, so a long text is cut.
		int hr = *(int*)((nint)h + 1536);
		StringToWide((char*)((nint)h + 1024), 512u, string.Format("{0}: {1} ({2})", WideToString((char*)((nint)h + 1540)), 
			WideToString(DXGetErrorString9W(hr)), WideToString(DXGetErrorDescription9W(hr))));
	}

	/// <summary>
	/// Copies only the container slot, not the next-link slot.
	/// </summary>
	internal unsafe static void IteratorAdopt(std._Iterator_base* h, std._Iterator_base* _Parent)
	{
		*(int*)h = *(int*)_Parent;
	}

	/// <summary>
	/// Zeroes both slots of the base, container and next.
	/// </summary>
	internal unsafe static void DestroyIteratorBase(std._Iterator_base* h)
	{
		*(int*)h = 0;
		*(int*)((nint)h + 4) = 0;
	}

	// List and vector iterators are checked against their container only in debug builds of the
	// library; these checks accept every pair, as ValidateUShortVectorIterator does.
	internal unsafe static void CheckStringListIteratorCompat(std.StringList.ConstIterator* h, std.StringList.ConstIterator* _Right)
	{
	}

	/// <summary>
	/// Like the others in this group, it accepts every pair and does nothing.
	/// </summary>
	internal unsafe static void CheckStringListIterator2Compat(std.StringList.ConstIterator2* h, std.StringList.ConstIterator2* _Right)
	{
	}

	internal unsafe static void CheckPerformanceListIteratorCompat(std.PerformanceList.ConstIterator* h, std.PerformanceList.ConstIterator* _Right)
	{
	}

	internal unsafe static void CheckPerformanceListIterator2Compat(std.PerformanceList.ConstIterator2* h, std.PerformanceList.ConstIterator2* _Right)
	{
	}

	internal unsafe static void CheckUShortVectorIteratorCompat(std.UShortVectorIterator* h, std.UShortVectorIterator* _Right)
	{
	}

	internal unsafe static void OrphanStringListIterators(std.StringList* h, std.StringList* _Cont, int _Pnode)
	{
	}

	internal unsafe static void OrphanPerformanceListIterators(std.PerformanceList* h, std.PerformanceList* _Cont, int _Pnode)
	{
	}

	// A list iterator is the iterator base (container, next) followed by its node at offset 8.
	internal unsafe static std.StringList.ConstIterator* InitStringListConstIterator(std.StringList.ConstIterator* h)
	{
		// Initialises the base and then sets a null node.
		IteratorInit((std._Iterator_base*)h);
		*(int*)((nint)h + 8) = 0;
		return h;
	}

	internal unsafe static std.StringList.ConstIterator* InitStringListConstIterator(std.StringList.ConstIterator* h, std.StringList.ConstIterator* s)
	{
		// Copies the base and then the node at offset 8, so the copy refers to the same list node.
		IteratorInitFrom((std._Iterator_base*)h, (std._Iterator_base*)s);
		*(int*)((nint)h + 8) = *(int*)((nint)s + 8);
		return h;
	}

	/// <summary>
	/// Sets the list as the container, clears the next link and stores the node. The node is not
	/// checked against the list.
	/// </summary>
	internal unsafe static std.StringList.ConstIterator* InitStringListConstIterator(std.StringList.ConstIterator* h, std.StringListNodeBase._Node* _Pnode, std.StringList* _Plist)
	{
		*(int*)h = (int)(nint)_Plist;
		*(int*)((nint)h + 4) = 0;
		*(int*)((nint)h + 8) = (int)(nint)_Pnode;
		return h;
	}

	internal unsafe static std.StringList.ConstIterator2* InitStringListConstIterator2(std.StringList.ConstIterator2* h, std.StringList.ConstIterator2* s)
	{
		// ConstIterator2 has the same layout, so this forwards through a pointer cast.
		InitStringListConstIterator((std.StringList.ConstIterator*)h, (std.StringList.ConstIterator*)s);
		return h;
	}

	internal unsafe static std.StringList.ConstIterator2* InitStringListConstIterator2(std.StringList.ConstIterator2* h, std.StringListNodeBase._Node* _Pnode, std.StringList* _Plist)
	{
		InitStringListConstIterator((std.StringList.ConstIterator*)h, _Pnode, _Plist);
		return h;
	}

	internal unsafe static std.UShortVector* GetStringListConstIteratorValue(std.StringList.ConstIterator* h)
	{
		// Finds the node the iterator points to and returns the address of its value, which is a
		// 24-byte vector.
		return StringListNodeValue(GetStringListConstIteratorNode(h));
	}

	internal unsafe static std.UShortVector* GetStringListConstIterator2Value(std.StringList.ConstIterator2* h)
	{
		return GetStringListConstIteratorValue((std.StringList.ConstIterator*)h);
	}

	internal unsafe static std.StringList.ConstIterator* IncrementStringListConstIterator(std.StringList.ConstIterator* h)
	{
		*(int*)((nint)h + 8) = *(int*)StringListNextNode(GetStringListConstIteratorNode(h));
		return h;
	}

	internal unsafe static std.StringList.ConstIterator2* IncrementStringListConstIterator2(std.StringList.ConstIterator2* h)
	{
		IncrementStringListConstIterator((std.StringList.ConstIterator*)h);
		return h;
	}

	internal unsafe static std.PerformanceList.ConstIterator* InitPerformanceListConstIterator(std.PerformanceList.ConstIterator* h)
	{
		// A performance-list iterator has the same 12-byte layout, so the string-list code serves
		// for it.
		InitStringListConstIterator((std.StringList.ConstIterator*)h);
		return h;
	}

	internal unsafe static std.PerformanceList.ConstIterator* InitPerformanceListConstIterator(std.PerformanceList.ConstIterator* h, std.PerformanceList.ConstIterator* s)
	{
		InitStringListConstIterator((std.StringList.ConstIterator*)h, (std.StringList.ConstIterator*)s);
		return h;
	}

	internal unsafe static std.PerformanceList.ConstIterator* InitPerformanceListConstIterator(std.PerformanceList.ConstIterator* h, std.PerformanceListNodeBase._Node* _Pnode, std.PerformanceList* _Plist)
	{
		InitStringListConstIterator((std.StringList.ConstIterator*)h, (std.StringListNodeBase._Node*)_Pnode, (std.StringList*)_Plist);
		return h;
	}

	internal unsafe static std.PerformanceList.ConstIterator2* InitPerformanceListConstIterator2(std.PerformanceList.ConstIterator2* h, std.PerformanceList.ConstIterator2* s)
	{
		InitStringListConstIterator((std.StringList.ConstIterator*)h, (std.StringList.ConstIterator*)s);
		return h;
	}

	internal unsafe static std.PerformanceList.ConstIterator2* InitPerformanceListConstIterator2(std.PerformanceList.ConstIterator2* h, std.PerformanceListNodeBase._Node* _Pnode, std.PerformanceList* _Plist)
	{
		InitStringListConstIterator((std.StringList.ConstIterator*)h, (std.StringListNodeBase._Node*)_Pnode, (std.StringList*)_Plist);
		return h;
	}

	internal unsafe static IDirectMusicPerformance8** GetPerformanceListConstIteratorValue(std.PerformanceList.ConstIterator* h)
	{
		// A performance node's value is an IDirectMusicPerformance8 pointer, so this returns the
		// address of that pointer slot.
		return PerformanceListNodeValue(GetPerformanceListConstIteratorNode(h));
	}

	internal unsafe static IDirectMusicPerformance8** GetPerformanceListConstIterator2Value(std.PerformanceList.ConstIterator2* h)
	{
		return GetPerformanceListConstIteratorValue((std.PerformanceList.ConstIterator*)h);
	}

	internal unsafe static std.PerformanceList.ConstIterator* IncrementPerformanceListConstIterator(std.PerformanceList.ConstIterator* h)
	{
		*(int*)((nint)h + 8) = *(int*)PerformanceListNextNode(GetPerformanceListConstIteratorNode(h));
		return h;
	}

	internal unsafe static std.PerformanceList.ConstIterator2* IncrementPerformanceListConstIterator2(std.PerformanceList.ConstIterator2* h)
	{
		IncrementPerformanceListConstIterator((std.PerformanceList.ConstIterator*)h);
		return h;
	}

	// A list node holds next, previous and the value; a string value is a 24-byte vector.
	internal unsafe static std.StringListNodeBase._Node* AllocateNodes(uint _Count, std.StringListNodeBase._Node* __unnamed001)
	{
		// 32 bytes per node: 8 bytes of links plus the 24-byte vector value. For example, 3 nodes
		// take 96 bytes. The second argument is not used.
		return (std.StringListNodeBase._Node*)AllocateMemory(_Count * 32u);
	}

	internal unsafe static std.PerformanceListNodeBase._Node* AllocatePerformanceNodes(uint _Count, std.PerformanceListNodeBase._Node* __unnamed001)
	{
		// 12 bytes per node: the two links plus one interface pointer.
		return (std.PerformanceListNodeBase._Node*)AllocateMemory(_Count * 12u);
	}

	internal unsafe static ushort* AllocateUShorts(uint _Count, ushort* __unnamed001)
	{
		return (ushort*)AllocateMemory(_Count * 2u);
	}

	internal unsafe static void ConstructUShortVector(std.UShortVector* _Ptr, std.UShortVector* _Val)
	{
		// The vector's 24 bytes are copied from _Val into the storage at _Ptr.
		MemoryCopy(_Ptr, _Val, 24u);
	}

	internal unsafe static void DestroyUShortVector(std.UShortVector* h)
	{
		ReleaseUShortVector(h);
	}

	internal unsafe static void FillUShorts(ushort* _First, uint _Count, ushort* _Val, std.UShortAllocator* _Al)
	{
		// Passes default values for the last two arguments of the checked fill.
		FillUShortsChecked(_First, _Count, _Val, _Al, default, default);
	}

	internal unsafe static void FillUShortsUnchecked(ushort* _First, uint _Count, ushort* _Val)
	{
		// Writes *_Val into each of the _Count slots, so a count of zero writes nothing.
		for (uint i = 0u; i < _Count; i++)
		{
			_First[i] = *_Val;
		}
	}

	internal static void ThrowLengthError()
	{
		throw new InvalidOperationException("vector<T> too long");
	}

	internal static void ThrowAtlException(int hr)
	{
		// The HRESULT becomes the COMException's ErrorCode.
		throw new COMException("ATL exception", hr);
	}

	// COM pointer holders keep the interface in their first slot and one reference on it.
	internal unsafe static void SetComPointer(ATL.ComPointerStorage* h, IUnknown* lp)
	{
		// The new interface gets its AddRef before the old one is released. Assigning the pointer
		// the holder already has therefore never drops its count to zero in between.
		if (lp != null)
		{
			AddRefInterface(lp);
		}
		ReleaseComPointer(h);
		*(int*)h = (int)(nint)lp;
	}

	internal unsafe static void AssignComPointer(ATL.ComPointerBaseA* h, IUnknown* lp)
	{
		SetComPointer((ATL.ComPointerStorage*)h, lp);
	}

	internal unsafe static void ReleaseComPointer(ATL.ComPointerStorage* h)
	{
		// The slot is zeroed after Release, so a second call, or a destructor after an explicit
		// release, does nothing.
		if (*(int*)h != 0)
		{
			ReleaseInterface((IUnknown*)(nint)(*(int*)h));
			*(int*)h = 0;
		}
	}

	internal unsafe static void ReleaseSegmentStateHolderBase(ATL.SegmentStateHolderBase* h)
	{
		ReleaseComPointer((ATL.ComPointerStorage*)h);
	}

	internal unsafe static void ReleaseComHolderUBase(ATL.ComHolderUBase* h)
	{
		ReleaseComPointer((ATL.ComPointerStorage*)h);
	}

	internal unsafe static void ReleaseComHolderVBase(ATL.ComHolderVBase* h)
	{
		ReleaseComPointer((ATL.ComPointerStorage*)h);
	}

	internal unsafe static void AttachHandle(ATL.CHandle* h, void* handle)
	{
		// The handle already held is closed before the new one is stored.
		if (*(int*)h != 0)
		{
			CloseHandle((void*)(nint)(*(int*)h));
		}
		*(int*)h = (int)(nint)handle;
	}

	/// <summary>
	/// Stores the key in the first slot without closing any key already held there.
	/// </summary>
	internal unsafe static void AttachRegKey(ATL.CRegKey* h, HKEY__* hKey)
	{
		*(int*)h = (int)(nint)hKey;
	}

	/// <summary>
	/// Value lists hold the entries themselves; reference lists hold the pointers given.
	/// </summary>
	internal unsafe static void* GetArrayEntry(CArrayList* h, uint Entry)
	{
		// The entry's address is the buffer (offset 4) plus Entry times the stride (offset 8). For
		// example, buffer 0x1000, stride 12 and Entry 3 give 0x1024. When the first slot is zero,
		// that address is returned. Otherwise the pointer stored at that address is returned.
		var entry = (void*)(*(int*)((nint)h + 4) + (int)Entry * *(int*)((nint)h + 8));
		return *(int*)h == 0 ? entry : (void*)(nint)(*(int*)entry);
	}

	internal unsafe static void CloseWaveFile(CWaveFile* h)
	{
		// The mmio handle at offset 4 is closed only if it is set, and it is then cleared, so
		// closing twice is harmless.
		if (*(int*)((nint)h + 4) != 0)
		{
			mmioClose((HMMIO__*)(nint)(*(int*)((nint)h + 4)), 0u);
			*(int*)((nint)h + 4) = 0;
		}
	}

	internal unsafe static void ReleaseToolWrapperBase(DirectMidi.ToolWrapperBase* h)
	{
		// The decrement is interlocked so that only the caller that takes the count to zero
		// releases the handle.
		if (InterlockedDecrement((int*)((nint)h + 24)) == 0)
		{
			ReleaseToolHandle((DirectMidi.ToolWrapperHolder*)h);
		}
	}

	internal unsafe static int DXUtil_ConvertGUIDToStringCch(_GUID* pGuidSrc, char* strDest, int cchDestChar)
	{
		// Format "B" gives the braced 38-character form, and it is upper-cased. A buffer of fewer
		// than 39 characters cuts it. Always returns 0.
		StringToWide(strDest, (uint)cchDestChar * 2u, ToSystemGuid(pGuidSrc).ToString("B").ToUpperInvariant());
		return 0;
	}

	/// <summary>
	/// Looks for the file in the current folder and the media folder; fails when it is in neither.
	/// </summary>
	internal unsafe static int DXUtil_FindMediaFileCch(char* strDestPath, int cchDest, char* strFilename)
	{
		// Tries the name relative to the current folder first. It falls back to the SDK media
		// folder only when the file is missing there and the registry lookup succeeds.
		string name = WideToString(strFilename);
		char* media = stackalloc char[260];
		string path = System.IO.Path.GetFullPath(name);
		if (!System.IO.File.Exists(path) && DXUtil_GetDXSDKMediaPathCch(media, 260) >= 0)
		{
			path = System.IO.Path.Combine(WideToString(media), name);
		}
		// Writes the found path, or the name as given when the file is in neither place, so the
		// buffer always holds a string. Only the return value shows whether the file was found.
		StringToWide(strDestPath, (uint)cchDest * 2u, System.IO.File.Exists(path) ? path : name);
		return System.IO.File.Exists(path) ? 0 : E_FAIL;
	}

	internal unsafe static int DXUtil_GetDXSDKMediaPathCch(char* strDest, int cchDest)
	{
		// Looks up the samples path in the registry. When it is found, "\Media\" is appended.
		string path = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\DirectX SDK", "DX9SDK Samples Path", null) as string;
		if (path == null)
		{
			*strDest = '\0';
			return E_FAIL;
		}
		StringToWide(strDest, (uint)cchDest * 2u, path + "\\Media\\");
		return 0;
	}

	internal unsafe static int DXUtil_ReadStringRegKeyCch(HKEY__* hKey, char* strRegName, char* strDest, uint cchDest, char* strDefault)
	{
		uint type;
		// RegQueryValueExW measures the buffer in bytes, so the character count is doubled.
		uint size = cchDest * 2u;
		// The value is used only if the query succeeds and the value has type 1, a plain string.
		// Otherwise the default is copied over. The method returns 0 in either case.
		if (RegQueryValueExW(hKey, strRegName, null, &type, (byte*)strDest, &size) != 0 || type != 1u)
		{
			StringToWide(strDest, cchDest * 2u, WideToString(strDefault));
		}
		return 0;
	}

	// The lock object of the exit lists lives behind a GCHandle kept in StoredObjectHandle.
	internal static object GetLockObject()
	{
		// Returns null when nothing is stored.
		return GetStoredObject() is GCHandle handle ? handle.Target : null;
	}

	internal unsafe static void StoreLockObject(object value)
	{
		// The GCHandle keeps the lock object alive until DestroyLockObject frees it.
		StoredObjectHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	internal unsafe static void DestroyLockObject()
	{
		// The handle is freed before the stored pointer is cleared, so the object can then be
		// collected.
		if (GetStoredObject() is GCHandle handle)
		{
			handle.Free();
		}
		StoredObjectHandle = null;
	}

	internal static bool HasShutdownStarted()
	{
		return ShutdownState != CrtImplementationDetails.Progress.State.Nothing;
	}

	internal static bool HasExitCount()
	{
		return ExitCount != 0;
	}

	internal unsafe static void InitializeRuntime(CrtImplementationDetails.LanguageSupport* h)
	{
		// Started is set first and Completed only after RegisterUnloadEvents returns, so a failure
		// in between leaves the state at Started until MarkInitializationFailed resets it.
		InitState = CrtImplementationDetails.Progress.State.Started;
		__native_startup_state = __enative_startup_state.__initialized;
		CRuntimeInitialized = true;
		ModuleLoaded = true;
		RegisterUnloadEvents(h);
		StartupComplete = true;
		InitState = CrtImplementationDetails.Progress.State.Completed;
	}

	internal static void MarkInitializationFailed()
	{
		InitState = CrtImplementationDetails.Progress.State.Nothing;
		ModuleLoaded = false;
	}

	internal static void FinishProcessExit()
	{
		// Shutdown is marked Completed only after every function in the exit list has run.
		_exit_callback();
		ShutdownState = CrtImplementationDetails.Progress.State.Completed;
	}

	/// <summary>
	/// Runs the functions of the per-domain exit list, the last registered first.
	/// </summary>
	internal unsafe static void _app_exit_callback()
	{
		// The pointers are nulled after the run, so a second call finds begin null and does
		// nothing.
		RunExitList(__onexitbegin_app_domain, __onexitend_app_domain);
		__onexitbegin_app_domain = null;
		__onexitend_app_domain = null;
	}

	internal unsafe static void _exit_callback()
	{
		RunExitList(AtExitBeginPointer, AtExitEndPointer);
		AtExitBeginPointer = null;
		AtExitEndPointer = null;
	}

	private unsafe static void RunExitList(delegate*<void>* begin, delegate*<void>* end)
	{
		// A null begin means there is no list, and the method returns.
		if (begin == null)
		{
			return;
		}
		var first = (byte*)_decode_pointer(begin);
		// Walks from the last 4-byte slot back to the first. For example, if end is begin + 12,
		// the slots at begin + 8, begin + 4 and begin are called in that order. Null slots are
		// skipped.
		for (var slot = (byte*)_decode_pointer(end) - 4; slot >= first; slot -= 4)
		{
			var func = (delegate*<void>)(nint)(*(int*)slot);
			if (func != null)
			{
				func();
			}
		}
	}
}

internal partial class NativeMethods
{
	// The native destructors: each releases what its object holds.
	internal unsafe static void DestructDirectMusic(directmidi.CDirectMusic* h)
	{
		// The interface is released while COM is still initialised, then CoUninitialize runs.
		ReleaseComPointer((ATL.ComPointerStorage*)h);
		CoUninitialize();
	}

	internal unsafe static void DestructOutputPort(directmidi.COutputPort* h)
	{
		// Both port kinds are torn down through their common CMidiPort part.
		PortRelease((directmidi.CMidiPort*)h);
	}

	internal unsafe static void DestructInputPort(directmidi.CInputPort* h)
	{
		PortRelease((directmidi.CMidiPort*)h);
	}

	internal unsafe static void DestructInstrument(directmidi.CInstrument* h)
	{
		// The instrument's interface lives at offset 8, not in the first slot.
		ReleaseComPointer((ATL.ComPointerStorage*)((nint)h + 8));
	}

	internal unsafe static void DestructCollection(directmidi.CCollection* h)
	{
		ReleaseComPointer((ATL.ComPointerStorage*)h);
	}

	internal unsafe static void DestructDlsLoader(directmidi.CDLSLoader* h)
	{
		ReleaseComPointer((ATL.ComPointerStorage*)h);
	}

	internal unsafe static void DestructSegment(directmidi.CSegment* h)
	{
		ReleaseSegmentObject(h);
	}

	internal unsafe static void Destruct3DSegment(directmidi.C3DSegment* h)
	{
		Release3DSegment(h);
	}

	internal unsafe static void DestructAudioPathPerformance(directmidi.CAPathPerformance* h)
	{
		ReleaseAudioPathPerformance(h);
	}

	internal unsafe static void DestructPortPerformance(directmidi.CPortPerformance* h)
	{
		ReleasePerformanceObject((directmidi.CPerformance*)h);
	}

	// Each of these objects keeps its DirectMusic interface in its first slot.
	internal unsafe static void ReleaseAudioPathObject(directmidi.CAudioPath* h)
	{
		ReleaseComPointer((ATL.ComPointerStorage*)h);
	}

	internal unsafe static void ReleaseBufferObject(directmidi.C3DBuffer* h)
	{
		ReleaseComPointer((ATL.ComPointerStorage*)h);
	}

	internal unsafe static void ReleaseListenerObject(directmidi.C3DListener* h)
	{
		ReleaseComPointer((ATL.ComPointerStorage*)h);
	}

	internal unsafe static void ReleaseSegmentObject(directmidi.CSegment* h)
	{
		ReleaseComPointer((ATL.ComPointerStorage*)h);
	}

	internal unsafe static void ReleaseMasterClockObject(directmidi.CMasterClock* h)
	{
		ReleaseComPointer((ATL.ComPointerStorage*)h);
	}

	internal unsafe static void ReleasePerformanceObject(directmidi.CPerformance* h)
	{
		ReleaseComPointer((ATL.ComPointerStorage*)h);
	}

	internal unsafe static void ReleaseSampleInstrumentObject(directmidi.CSampleInstrument* h)
	{
		// The interface slot is at offset 660 of the 672-byte block.
		ReleaseComPointer((ATL.ComPointerStorage*)((nint)h + 660));
	}
}
