/*
 * Wraps native DirectMidi objects in managed classes that each hold a raw native pointer, read and
 * write struct fields at fixed byte offsets, and fill in default arguments through convenience
 * overloads. Most object kinds follow one chain: a handle base class keeps the pointer and a
 * checkbase guard that throws once the pointer is null, a memory-block or wrapper class owns the
 * pointer and frees it with a native delete call, and the public class adds accessors or
 * overloads. Dispose(true), Dispose(false) and the finalizer all end in FreeNative, which nulls
 * the pointer after freeing it, so repeated disposal does nothing and any later access throws from
 * checkbase. Native error records are copied into a managed exception at construction, so nothing
 * in it depends on the native record afterwards.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DirectMidi
{
	public class NativeMemoryBlock : InstrumentInfoBase, IDisposable
	{
		private void DisposeManaged()
		{
			FreeNative();
		}

		private unsafe void FreeNative()
		{
			if (@base != null)
			{
				NativeMethods.delete(@base);
				@base = null;
			}
		}

		public NativeMemoryBlock()
		{
		}

		/// <summary>
		/// Both branches reach FreeNative, because the only resource held is native memory, which
		/// must be released whether the call comes from Dispose or from the finalizer.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// Suppressing finalization after an explicit Dispose keeps the finalizer from running
			// later; if it did run, the already-null pointer would make it a no-op.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Backstop for instances that are never disposed, so the native block is still freed when
		/// the object is collected.
		/// </summary>
		~NativeMemoryBlock()
		{
			Dispose(false);
		}
	}

	public class InstrumentInfoAllocation : NativeMemoryBlock
	{
		/// <summary>
		/// Allocates 524 bytes: the name buffer of 260 UTF-16 chars takes 520 bytes at offset 0,
		/// and the 4-byte patch number follows at offset 520.
		/// </summary>
		public unsafe InstrumentInfoAllocation()
		{
			// The flag is set only after @base has been assigned, so the finally block can tell a
			// completed construction from one interrupted by an exception.
			bool succeeded = false;
			try
			{
				directmidi.INSTRUMENTINFO* block = (directmidi.INSTRUMENTINFO*)NativeMethods.@new(524u);
				@base = block;
				succeeded = true;
			}
			finally
			{
				if (!succeeded)
				{
					// On failure @base is still null, so this Dispose(true) reaches FreeNative and
					// frees nothing; it keeps cleanup on the same path as normal disposal.
					base.Dispose(true);
				}
			}
		}
	}

	public class INSTRUMENTINFO : InstrumentInfoAllocation
	{
		/// <summary>
		/// The name lives at offset 0 of the block; the setter passes a capacity of 520, computed
		/// as sizeof(char) times 260, so StringToWide can bound the write to the buffer.
		/// </summary>
		public unsafe string szInstName
		{
			get
			{
				checkbase();
				return NativeMethods.WideToString((char*)@base);
			}
			set
			{
				checkbase();
				NativeMethods.StringToWide((char*)@base, (uint)sizeof(char) * 260, value);
			}
		}

		public unsafe uint dwPatchInCollection
		{
			get
			{
				checkbase();
				// The patch number is stored as a 32-bit int and reinterpreted as uint, so every
				// bit pattern round-trips: writing 4294967295 stores -1, and reading it back
				// yields 4294967295 again in the default unchecked context.
				return (uint)(*(int*)((sbyte*)@base + 520));
			}
			set
			{
				checkbase();
				*(int*)((sbyte*)@base + 520) = (int)value;
			}
		}
	}

	/// <summary>
	/// Holds the CLOCKINFO pointer shared by the clock classes below; a null pointer means the
	/// object was never allocated or has been disposed.
	/// </summary>
	public class ClockInfoHandleBase
	{
		protected unsafe directmidi.CLOCKINFO* @base;

		/// <summary>
		/// Every accessor calls this first, so use after disposal fails with an exception instead
		/// of dereferencing a null pointer.
		/// </summary>
		protected unsafe void checkbase()
		{
			if (@base == null)
			{
				throw new ArgumentNullException("Already disposed of this object");
			}
		}

		public ClockInfoHandleBase()
		{
		}

		/// <summary>
		/// Internal so that only this assembly can pass the raw pointer on to native calls, and
		/// always after the disposed check.
		/// </summary>
		internal unsafe directmidi.CLOCKINFO* baseref()
		{
			checkbase();
			return @base;
		}
	}

	/// <summary>
	/// Same dispose pattern as NativeMemoryBlock, applied to the CLOCKINFO pointer declared in
	/// ClockInfoHandleBase.
	/// </summary>
	public class ClockInfoMemoryBlock : ClockInfoHandleBase, IDisposable
	{
		private void DisposeManaged()
		{
			FreeNative();
		}

		private unsafe void FreeNative()
		{
			if (@base != null)
			{
				NativeMethods.delete(@base);
				@base = null;
			}
		}

		public ClockInfoMemoryBlock()
		{
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~ClockInfoMemoryBlock()
		{
			Dispose(false);
		}
	}

	public class ClockInfoAllocation : ClockInfoMemoryBlock
	{
		public unsafe ClockInfoAllocation()
		{
			bool succeeded = false;
			try
			{
				// 280 bytes cover the layout the accessors use: a 4-byte type at 0, a 16-byte GUID
				// at 4–19, a 256-byte description (128 chars) at 20–275 and 4-byte flags at
				// 276–279.
				directmidi.CLOCKINFO* block = (directmidi.CLOCKINFO*)NativeMethods.@new(280u);
				@base = block;
				succeeded = true;
			}
			finally
			{
				if (!succeeded)
				{
					base.Dispose(true);
				}
			}
		}
	}

	public class CLOCKINFO : ClockInfoAllocation
	{
		/// <summary>
		/// The clock type is the first int of the block and is cast to and from DMUS_CLOCKTYPE
		/// without any range check, so any int value can be stored.
		/// </summary>
		public unsafe DMUS_CLOCKTYPE ctType
		{
			get
			{
				checkbase();
				return (DMUS_CLOCKTYPE)(*(int*)@base);
			}
			set
			{
				checkbase();
				*(int*)@base = (int)value;
			}
		}

		/// <summary>
		/// Read-only; the GUID's 16 bytes start right after the 4-byte type field and are converted
		/// to a System.Guid by ToSystemGuid.
		/// </summary>
		public unsafe Guid guidClock
		{
			get
			{
				checkbase();
				return NativeMethods.ToSystemGuid((_GUID*)((sbyte*)@base + 4));
			}
		}

		/// <summary>
		/// The description buffer starts at byte 20 and holds 128 UTF-16 chars (256 bytes), ending
		/// just before dwFlags at 276.
		/// </summary>
		public unsafe string szClockDescription
		{
			get
			{
				checkbase();
				return NativeMethods.WideToString((char*)((sbyte*)@base + 20));
			}
			set
			{
				checkbase();
				NativeMethods.StringToWide((char*)((sbyte*)@base + 20), (uint)sizeof(char) * 128, value);
			}
		}

		/// <summary>
		/// Flags occupy the last 4 bytes of the 280-byte block and are reinterpreted between int
		/// and uint the same way as dwPatchInCollection.
		/// </summary>
		public unsafe uint dwFlags
		{
			get
			{
				checkbase();
				return (uint)(*(int*)((sbyte*)@base + 276));
			}
			set
			{
				checkbase();
				*(int*)((sbyte*)@base + 276) = (int)value;
			}
		}
	}

	public partial class CDMusicException : Exception
	{
		/// <summary>
		/// Both strings are captured once in the constructor so ErrorToString and
		/// GetErrorDescription keep working after the native exception object is gone.
		/// </summary>
		private string errorToStringRet;

		private string getErrorDescriptionRet;

		public int m_hrCode;

		public string m_strMethod;

		public int m_nLine;

		public string ErrorToString()
		{
			return errorToStringRet;
		}

		public string GetErrorDescription()
		{
			return getErrorDescriptionRet;
		}

		/// <summary>
		/// The message built for the base Exception combines the error string and the description,
		/// separated by a newline.
		/// </summary>
		internal unsafe CDMusicException(directmidi.CDMusicException* ex)
			: base(string.Format("Error string: {0}\nError description: {1}", SafeErrorToString(ex), SafeGetErrorDescription(ex)))
		{
			// The HRESULT is read as an int from offset 1536 of the native exception record.
			m_hrCode = *(int*)((sbyte*)ex + 1536);
			// The method name starts at offset 1540; the next field, the line number at 1796, sits
			// 256 bytes later.
			m_strMethod = NativeMethods.WideToString((char*)((sbyte*)ex + 1540));
			m_nLine = *(int*)((sbyte*)ex + 1796);
			// SafeErrorToString and SafeGetErrorDescription are called again here rather than
			// reusing the text built for the base message.
			errorToStringRet = SafeErrorToString(ex);
			getErrorDescriptionRet = SafeGetErrorDescription(ex);
		}
	}

	/// <summary>
	/// Holds the CPerformance pointer that Stop and the other shared performance members rely on;
	/// derived performances keep their own typed pointer alongside it.
	/// </summary>
	public class PerformanceHandleBase
	{
		protected unsafe directmidi.CPerformance* performancePtr;

		protected unsafe void checkbase()
		{
			if (performancePtr == null)
			{
				throw new ArgumentNullException("Already disposed of this object");
			}
		}

		internal unsafe directmidi.CPerformance* baseref()
		{
			checkbase();
			return performancePtr;
		}

		public PerformanceHandleBase()
		{
		}
	}

	public abstract partial class CPerformance : PerformanceHandleBase
	{
		public CPerformance()
		{
		}

		/// <summary>
		/// Stops the segment with a stop time of 0 and, through the next overload, flags of 0.
		/// </summary>
		public int Stop(ISegment Segment)
		{
			return Stop(Segment, 0L);
		}

		public int Stop(ISegment Segment, long i64StopTime)
		{
			return Stop(Segment, i64StopTime, 0u);
		}
	}

	public partial class CAPathPerformance : CPerformance, IDisposable
	{
		protected unsafe directmidi.CAPathPerformance* @base;

		/// <summary>
		/// Returns the typed pointer after the same disposed check as baseref.
		/// </summary>
		[SpecialName]
		internal unsafe directmidi.CAPathPerformance* op_Implicit()
		{
			checkbase();
			return @base;
		}

		internal unsafe directmidi.CAPathPerformance* baseref()
		{
			checkbase();
			return @base;
		}

		private void DisposeManaged()
		{
			FreeNative();
		}

		private unsafe void FreeNative()
		{
			if (@base != null)
			{
				directmidi.CAPathPerformance* instance = @base;
				void* result;
				if (instance != null)
				{
					result = NativeMethods.DeleteAudioPathPerformance(instance, 1u);
				}
				else
				{
					result = null;
				}
				performancePtr = null;
				@base = null;
			}
		}

		/// <summary>
		/// Each Control overload turns the control into its window handle, or IntPtr.Zero when the
		/// control is null, and forwards to the IntPtr overload with the same parameters.
		/// </summary>
		public int Initialize(CDirectMusic DMusic, object ppDirectSound, Control hWnd)
		{
			IntPtr handle;
			if (hWnd != null)
			{
				// Reading Control.Handle creates the window handle if the control does not have
				// one yet, so this must run on the thread that owns the control.
				handle = hWnd.Handle;
			}
			else
			{
				handle = IntPtr.Zero;
			}
			return Initialize(DMusic, ppDirectSound, handle);
		}

		public int Initialize(CDirectMusic DMusic, object ppDirectSound, IntPtr hWnd)
		{
			// The default audio path type is SHARED_STEREOPLUSREVERB; later overloads add 64
			// PChannels, flags of 0 and null audio parameters, in that order.
			return Initialize(DMusic, ppDirectSound, hWnd, DMUS_APATH.SHARED_STEREOPLUSREVERB);
		}

		public int Initialize(CDirectMusic DMusic, object ppDirectSound, Control hWnd, DMUS_APATH dwDefaultPathType)
		{
			IntPtr handle;
			if (hWnd != null)
			{
				handle = hWnd.Handle;
			}
			else
			{
				handle = IntPtr.Zero;
			}
			return Initialize(DMusic, ppDirectSound, handle, dwDefaultPathType);
		}

		public int Initialize(CDirectMusic DMusic, object ppDirectSound, IntPtr hWnd, DMUS_APATH dwDefaultPathType)
		{
			// 64 is the default PChannel count passed down the Initialize chain when the caller
			// does not give one.
			return Initialize(DMusic, ppDirectSound, hWnd, dwDefaultPathType, 64u);
		}

		public int Initialize(CDirectMusic DMusic, object ppDirectSound, Control hWnd, DMUS_APATH dwDefaultPathType, uint dwPChannelCount)
		{
			IntPtr handle;
			if (hWnd != null)
			{
				handle = hWnd.Handle;
			}
			else
			{
				handle = IntPtr.Zero;
			}
			return Initialize(DMusic, ppDirectSound, handle, dwDefaultPathType, dwPChannelCount);
		}

		public int Initialize(CDirectMusic DMusic, object ppDirectSound, IntPtr hWnd, DMUS_APATH dwDefaultPathType, uint dwPChannelCount)
		{
			return Initialize(DMusic, ppDirectSound, hWnd, dwDefaultPathType, dwPChannelCount, 0u);
		}

		public int Initialize(CDirectMusic DMusic, object ppDirectSound, Control hWnd, DMUS_APATH dwDefaultPathType, uint dwPChannelCount, DMUS_AUDIOF dwFlags)
		{
			IntPtr handle;
			if (hWnd != null)
			{
				handle = hWnd.Handle;
			}
			else
			{
				handle = IntPtr.Zero;
			}
			return Initialize(DMusic, ppDirectSound, handle, dwDefaultPathType, dwPChannelCount, dwFlags);
		}

		public int Initialize(CDirectMusic DMusic, object ppDirectSound, IntPtr hWnd, DMUS_APATH dwDefaultPathType, uint dwPChannelCount, DMUS_AUDIOF dwFlags)
		{
			// A null DMUS_AUDIOPARAMS is the final default before the full native Initialize
			// overload is called.
			return Initialize(DMusic, ppDirectSound, hWnd, dwDefaultPathType, dwPChannelCount, dwFlags, null);
		}

		public int Initialize(CDirectMusic DMusic, object ppDirectSound, Control hWnd, DMUS_APATH dwDefaultPathType, uint dwPChannelCount, DMUS_AUDIOF dwFlags, DMUS_AUDIOPARAMS pAudioParams)
		{
			IntPtr handle;
			if (hWnd != null)
			{
				handle = hWnd.Handle;
			}
			else
			{
				handle = IntPtr.Zero;
			}
			return Initialize(DMusic, ppDirectSound, handle, dwDefaultPathType, dwPChannelCount, dwFlags, pAudioParams);
		}

		/// <summary>
		/// A C3DSegment is played with flags 0 and, through the next overload, start time 0.
		/// </summary>
		public int PlaySegment(C3DSegment Segment)
		{
			return PlaySegment(Segment, 0u);
		}

		public int PlaySegment(C3DSegment Segment, DMUS_SEGF dwFlags)
		{
			return PlaySegment(Segment, dwFlags, 0L);
		}

		/// <summary>
		/// Plays a segment on a caller-chosen audio path; flags and start time default to 0 in the
		/// overloads below.
		/// </summary>
		public int PlaySegment(ISegment Segment, IAudioPath Path)
		{
			return PlaySegment(Segment, Path, 0u);
		}

		public int PlaySegment(ISegment Segment, IAudioPath Path, DMUS_SEGF dwFlags)
		{
			return PlaySegment(Segment, Path, dwFlags, 0L);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~CAPathPerformance()
		{
			Dispose(false);
		}
	}

	public partial class CPortPerformance : CPerformance, IDisposable
	{
		/// <summary>
		/// Typed port-performance pointer kept in step with performancePtr, as in
		/// CAPathPerformance.
		/// </summary>
		protected unsafe directmidi.CPortPerformance* @base;

		[SpecialName]
		internal unsafe directmidi.CPortPerformance* op_Implicit()
		{
			checkbase();
			return @base;
		}

		internal unsafe directmidi.CPortPerformance* baseref()
		{
			checkbase();
			return @base;
		}

		private void DisposeManaged()
		{
			FreeNative();
		}

		/// <summary>
		/// Deletes through DeletePortPerformance and clears both pointers, so the base-class
		/// checkbase throws after disposal.
		/// </summary>
		private unsafe void FreeNative()
		{
			if (@base != null)
			{
				directmidi.CPortPerformance* instance = @base;
				void* result;
				if (instance != null)
				{
					result = NativeMethods.DeletePortPerformance(instance, 1u);
				}
				else
				{
					result = null;
				}
				performancePtr = null;
				@base = null;
			}
		}

		/// <summary>
		/// Converts the control to its window handle, or IntPtr.Zero when the control is null,
		/// before calling the IntPtr overload.
		/// </summary>
		public int Initialize(CDirectMusic DMusic, object pDirectSound, Control hWnd)
		{
			IntPtr handle;
			if (hWnd != null)
			{
				handle = hWnd.Handle;
			}
			else
			{
				handle = IntPtr.Zero;
			}
			return Initialize(DMusic, pDirectSound, handle);
		}

		/// <summary>
		/// Plays with flags 0 and, via the next overload, start time 0.
		/// </summary>
		public int PlaySegment(ISegment Segment)
		{
			return PlaySegment(Segment, 0u);
		}

		public int PlaySegment(ISegment Segment, DMUS_SEGF dwFlags)
		{
			return PlaySegment(Segment, dwFlags, 0L);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~CPortPerformance()
		{
			Dispose(false);
		}
	}

	/// <summary>
	/// Holds the CAudioPath pointer that IAudioPath subclasses share; checkbase on it is the only
	/// disposed check for audio paths.
	/// </summary>
	public class AudioPathHandleBase
	{
		protected unsafe directmidi.CAudioPath* audioPathPtr;

		protected unsafe void checkbase()
		{
			if (audioPathPtr == null)
			{
				throw new ArgumentNullException("Already disposed of this object");
			}
		}

		internal unsafe directmidi.CAudioPath* baseref()
		{
			checkbase();
			return audioPathPtr;
		}

		public AudioPathHandleBase()
		{
		}
	}

	/// <summary>
	/// Abstract parameter type for PlaySegment, so either an owning CAudioPath or the non-owning
	/// CAudioPathPtr nested in C3DSegment can be passed.
	/// </summary>
	public abstract class IAudioPath : AudioPathHandleBase
	{
		public IAudioPath()
		{
		}
	}

	public partial class CAudioPath : IAudioPath, IDisposable
	{
		/// <summary>
		/// The owning typed pointer; FreeNative nulls it together with audioPathPtr, which is the
		/// one checkbase tests.
		/// </summary>
		protected unsafe directmidi.CAudioPath* @base;

		[SpecialName]
		internal unsafe directmidi.CAudioPath* op_Implicit()
		{
			checkbase();
			return @base;
		}

		internal unsafe directmidi.CAudioPath* baseref()
		{
			checkbase();
			return @base;
		}

		private void DisposeManaged()
		{
			FreeNative();
		}

		/// <summary>
		/// Deletes the native audio path and clears both pointers, so later baseref or op_Implicit
		/// calls throw.
		/// </summary>
		private unsafe void FreeNative()
		{
			if (@base != null)
			{
				directmidi.CAudioPath* instance = @base;
				void* result;
				if (instance != null)
				{
					result = NativeMethods.DeleteAudioPath(instance, 1u);
				}
				else
				{
					result = null;
				}
				audioPathPtr = null;
				@base = null;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~CAudioPath()
		{
			Dispose(false);
		}
	}

	/// <summary>
	/// Holds the C3DBuffer pointer; unlike the segment and audio-path classes there is a single
	/// pointer, so checkbase and FreeNative test the same field.
	/// </summary>
	public class Buffer3DHandleBase
	{
		protected unsafe directmidi.C3DBuffer* @base;

		protected unsafe void checkbase()
		{
			if (@base == null)
			{
				throw new ArgumentNullException("Already disposed of this object");
			}
		}

		internal unsafe directmidi.C3DBuffer* baseref()
		{
			checkbase();
			return @base;
		}

		public Buffer3DHandleBase()
		{
		}
	}

	public class Buffer3DMemoryBlock : Buffer3DHandleBase, IDisposable
	{
		private void DisposeManaged()
		{
			FreeNative();
		}

		private unsafe void FreeNative()
		{
			if (@base != null)
			{
				directmidi.C3DBuffer* instance = @base;
				void* result;
				if (instance != null)
				{
					result = NativeMethods.Delete3DBuffer(instance, 1u);
				}
				else
				{
					result = null;
				}
				@base = null;
			}
		}

		public Buffer3DMemoryBlock()
		{
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~Buffer3DMemoryBlock()
		{
			Dispose(false);
		}
	}

	/// <summary>
	/// Each overload applies its setting with DS3D_APPLY.IMMEDIATE, so it takes effect at once
	/// rather than waiting for deferred settings to be committed.
	/// </summary>
	public class C3DBuffer : Buffer3DBase
	{
		public int SetMode(uint dwMode)
		{
			return SetMode(dwMode, DS3D_APPLY.IMMEDIATE);
		}

		public int SetAllBufferParameters([In] ref DS3DBUFFER pcDs3dBuffer)
		{
			return SetAllBufferParameters(ref pcDs3dBuffer, DS3D_APPLY.IMMEDIATE);
		}

		public int SetMaxDistance(float flMaxDistance)
		{
			return SetMaxDistance(flMaxDistance, DS3D_APPLY.IMMEDIATE);
		}

		public int SetMinDistance(float flMinDistance)
		{
			return SetMinDistance(flMinDistance, DS3D_APPLY.IMMEDIATE);
		}

		public int SetBufferPosition(float x, float y, float z)
		{
			return SetBufferPosition(x, y, z, DS3D_APPLY.IMMEDIATE);
		}

		public int SetConeAngles(uint dwInsideConeAngle, uint dwOutsideConeAngle)
		{
			return SetConeAngles(dwInsideConeAngle, dwOutsideConeAngle, DS3D_APPLY.IMMEDIATE);
		}

		public int SetConeOrientation(float x, float y, float z)
		{
			return SetConeOrientation(x, y, z, DS3D_APPLY.IMMEDIATE);
		}

		public int SetConeOutsideVolume(int lConeOutsideVolume)
		{
			return SetConeOutsideVolume(lConeOutsideVolume, DS3D_APPLY.IMMEDIATE);
		}

		public int SetVelocity(float x, float y, float z)
		{
			return SetVelocity(x, y, z, DS3D_APPLY.IMMEDIATE);
		}
	}

	/// <summary>
	/// Holds the C3DListener pointer, checked on every access in the same way as the 3D buffer
	/// handle.
	/// </summary>
	public class Listener3DHandleBase
	{
		protected unsafe directmidi.C3DListener* @base;

		protected unsafe void checkbase()
		{
			if (@base == null)
			{
				throw new ArgumentNullException("Already disposed of this object");
			}
		}

		internal unsafe directmidi.C3DListener* baseref()
		{
			checkbase();
			return @base;
		}

		public Listener3DHandleBase()
		{
		}
	}

	public class Listener3DMemoryBlock : Listener3DHandleBase, IDisposable
	{
		private void DisposeManaged()
		{
			FreeNative();
		}

		private unsafe void FreeNative()
		{
			if (@base != null)
			{
				directmidi.C3DListener* instance = @base;
				void* result;
				if (instance != null)
				{
					result = NativeMethods.Delete3DListener(instance, 1u);
				}
				else
				{
					result = null;
				}
				@base = null;
			}
		}

		public Listener3DMemoryBlock()
		{
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~Listener3DMemoryBlock()
		{
			Dispose(false);
		}
	}

	/// <summary>
	/// Listener setters default to DS3D_APPLY.IMMEDIATE, like the buffer setters.
	/// </summary>
	public class C3DListener : Listener3DBase
	{
		public int SetAllListenerParameters([In] ref DS3DLISTENER pcListener)
		{
			return SetAllListenerParameters(ref pcListener, DS3D_APPLY.IMMEDIATE);
		}

		public int SetDistanceFactor(float flDistanceFactor)
		{
			return SetDistanceFactor(flDistanceFactor, DS3D_APPLY.IMMEDIATE);
		}

		public int SetDopplerFactor(float flDopplerFactor)
		{
			return SetDopplerFactor(flDopplerFactor, DS3D_APPLY.IMMEDIATE);
		}

		public int SetRolloffFactor(float flRolloffFactor)
		{
			return SetRolloffFactor(flRolloffFactor, DS3D_APPLY.IMMEDIATE);
		}

		public int SetListenerPosition(float x, float y, float z)
		{
			return SetListenerPosition(x, y, z, DS3D_APPLY.IMMEDIATE);
		}

		public int SetVelocity(float x, float y, float z)
		{
			return SetVelocity(x, y, z, DS3D_APPLY.IMMEDIATE);
		}
	}

	/// <summary>
	/// Holds the CSegment pointer shared by both segment kinds; checkbase tests this field, not the
	/// typed pointers in CSegment and C3DSegment.
	/// </summary>
	public class SegmentHandleBase
	{
		protected unsafe directmidi.CSegment* segmentPtr;

		protected unsafe void checkbase()
		{
			if (segmentPtr == null)
			{
				throw new ArgumentNullException("Already disposed of this object");
			}
		}

		internal unsafe directmidi.CSegment* baseref()
		{
			checkbase();
			return segmentPtr;
		}

		public SegmentHandleBase()
		{
		}
	}

	/// <summary>
	/// Common parameter type for Stop and PlaySegment, so either segment kind can be passed.
	/// </summary>
	public abstract class ISegment : SegmentHandleBase
	{
		public ISegment()
		{
		}
	}

	public partial class CSegment : ISegment, IDisposable
	{
		protected unsafe directmidi.CSegment* @base;

		[SpecialName]
		internal unsafe directmidi.CSegment* op_Implicit()
		{
			checkbase();
			return @base;
		}

		internal unsafe directmidi.CSegment* baseref()
		{
			checkbase();
			return @base;
		}

		private void DisposeManaged()
		{
			FreeNative();
		}

		private unsafe void FreeNative()
		{
			if (@base != null)
			{
				directmidi.CSegment* instance = @base;
				void* result;
				if (instance != null)
				{
					result = NativeMethods.DeleteSegment(instance, 1u);
				}
				else
				{
					result = null;
				}
				segmentPtr = null;
				@base = null;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~CSegment()
		{
			Dispose(false);
		}
	}

	public partial class C3DSegment : ISegment, IDisposable
	{
		protected unsafe directmidi.C3DSegment* @base;

		[SpecialName]
		internal unsafe directmidi.C3DSegment* op_Implicit()
		{
			checkbase();
			return @base;
		}

		internal unsafe directmidi.C3DSegment* baseref()
		{
			checkbase();
			return @base;
		}

		private void DisposeManaged()
		{
			FreeNative();
		}

		/// <summary>
		/// Frees through Delete3DSegment and clears segmentPtr, which is what checkbase inspects
		/// for this class.
		/// </summary>
		private unsafe void FreeNative()
		{
			if (@base != null)
			{
				directmidi.C3DSegment* instance = @base;
				void* result;
				if (instance != null)
				{
					result = NativeMethods.Delete3DSegment(instance, 1u);
				}
				else
				{
					result = null;
				}
				segmentPtr = null;
				@base = null;
			}
		}

		/// <summary>
		/// C3DSegment exposes both buffer and listener setters, which is why the velocity setters
		/// are named SetBufferVelocity and SetListenerVelocity; all of them apply immediately.
		/// </summary>
		public int SetMode(uint dwMode)
		{
			return SetMode(dwMode, DS3D_APPLY.IMMEDIATE);
		}

		public int SetAllBufferParameters([In] ref DS3DBUFFER pcDs3dBuffer)
		{
			return SetAllBufferParameters(ref pcDs3dBuffer, DS3D_APPLY.IMMEDIATE);
		}

		public int SetMaxDistance(float flMaxDistance)
		{
			return SetMaxDistance(flMaxDistance, DS3D_APPLY.IMMEDIATE);
		}

		public int SetMinDistance(float flMinDistance)
		{
			return SetMinDistance(flMinDistance, DS3D_APPLY.IMMEDIATE);
		}

		public int SetBufferPosition(float x, float y, float z)
		{
			return SetBufferPosition(x, y, z, DS3D_APPLY.IMMEDIATE);
		}

		public int SetConeAngles(uint dwInsideConeAngle, uint dwOutsideConeAngle)
		{
			return SetConeAngles(dwInsideConeAngle, dwOutsideConeAngle, DS3D_APPLY.IMMEDIATE);
		}

		public int SetConeOrientation(float x, float y, float z)
		{
			return SetConeOrientation(x, y, z, DS3D_APPLY.IMMEDIATE);
		}

		public int SetConeOutsideVolume(int lConeOutsideVolume)
		{
			return SetConeOutsideVolume(lConeOutsideVolume, DS3D_APPLY.IMMEDIATE);
		}

		public int SetBufferVelocity(float x, float y, float z)
		{
			return SetBufferVelocity(x, y, z, DS3D_APPLY.IMMEDIATE);
		}

		public int SetAllListenerParameters([In] ref DS3DLISTENER pcListener)
		{
			return SetAllListenerParameters(ref pcListener, DS3D_APPLY.IMMEDIATE);
		}

		public int SetDistanceFactor(float flDistanceFactor)
		{
			return SetDistanceFactor(flDistanceFactor, DS3D_APPLY.IMMEDIATE);
		}

		public int SetDopplerFactor(float flDopplerFactor)
		{
			return SetDopplerFactor(flDopplerFactor, DS3D_APPLY.IMMEDIATE);
		}

		public int SetRolloffFactor(float flRolloffFactor)
		{
			return SetRolloffFactor(flRolloffFactor, DS3D_APPLY.IMMEDIATE);
		}

		public int SetListenerPosition(float x, float y, float z)
		{
			return SetListenerPosition(x, y, z, DS3D_APPLY.IMMEDIATE);
		}

		public int SetListenerVelocity(float x, float y, float z)
		{
			return SetListenerVelocity(x, y, z, DS3D_APPLY.IMMEDIATE);
		}

		/// <summary>
		/// Defaults to a DYNAMIC_3D audio path and, through the next overload, 64 PChannels.
		/// </summary>
		public int Initialize(CAPathPerformance Performance)
		{
			return Initialize(Performance, DMUS_APATH.DYNAMIC_3D);
		}

		public int Initialize(CAPathPerformance Performance, DMUS_APATH dwType)
		{
			return Initialize(Performance, dwType, 64u);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~C3DSegment()
		{
			Dispose(false);
		}

		/// <summary>
		/// Wraps an audio-path pointer without owning it: disposal only drops the reference and
		/// never calls a native delete.
		/// </summary>
		private class CAudioPathPtr : IAudioPath, IDisposable
		{
			public unsafe CAudioPathPtr(directmidi.CAudioPath* ptr)
			{
				audioPathPtr = ptr;
			}

			private void DisposeManaged()
			{
				FreeNative();
			}

			/// <summary>
			/// Clears the pointer only, so disposing this wrapper leaves the native audio path
			/// alive.
			/// </summary>
			private unsafe void FreeNative()
			{
				audioPathPtr = null;
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					DisposeManaged();
				}
				else
				{
					FreeNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			~CAudioPathPtr()
			{
				Dispose(false);
			}
		}
	}

	/// <summary>
	/// Holds the CInstrument pointer that CInstrument's accessors read through.
	/// </summary>
	public class InstrumentHandleBase
	{
		protected unsafe directmidi.CInstrument* @base;

		protected unsafe void checkbase()
		{
			if (@base == null)
			{
				throw new ArgumentNullException("Already disposed of this object");
			}
		}

		internal unsafe directmidi.CInstrument* baseref()
		{
			checkbase();
			return @base;
		}

		public InstrumentHandleBase()
		{
		}

		/// <summary>
		/// Goes through baseref, so the conversion carries the same disposed check.
		/// </summary>
		[SpecialName]
		internal unsafe directmidi.CInstrument* op_Implicit()
		{
			return baseref();
		}
	}

	public class InstrumentMemoryBlock : InstrumentHandleBase, IDisposable
	{
		private void DisposeManaged()
		{
			FreeNative();
		}

		private unsafe void FreeNative()
		{
			if (@base != null)
			{
				directmidi.CInstrument* instance = @base;
				void* result;
				if (instance != null)
				{
					result = NativeMethods.DeleteInstrument(instance, 1u);
				}
				else
				{
					result = null;
				}
				@base = null;
			}
		}

		public InstrumentMemoryBlock()
		{
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~InstrumentMemoryBlock()
		{
			Dispose(false);
		}
	}

	/// <summary>
	/// Fields are read at offsets 20 and 24 (two 4-byte patch numbers) and 28 (a 260-char name, 520
	/// bytes, ending at byte 548).
	/// </summary>
	public class CInstrument : InstrumentBase
	{
		public unsafe uint m_dwPatchInCollection
		{
			get
			{
				checkbase();
				// The collection patch number is reinterpreted from int to uint, so all 32-bit
				// values round-trip unchanged.
				return (uint)(*(int*)((sbyte*)@base + 20));
			}
			set
			{
				checkbase();
				*(int*)((sbyte*)@base + 20) = (int)value;
			}
		}

		public unsafe uint m_dwPatchInMidi
		{
			get
			{
				checkbase();
				return (uint)(*(int*)((sbyte*)@base + 24));
			}
			set
			{
				checkbase();
				*(int*)((sbyte*)@base + 24) = (int)value;
			}
		}

		public unsafe string m_strInstName
		{
			get
			{
				checkbase();
				return NativeMethods.WideToString((char*)((sbyte*)@base + 28));
			}
			set
			{
				checkbase();
				// Passes a capacity of 520, computed as sizeof(char) times 260, to bound the name
				// written at offset 28.
				NativeMethods.StringToWide((char*)((sbyte*)@base + 28), (uint)sizeof(char) * 260, value);
			}
		}
	}

	/// <summary>
	/// Holds the CCollection pointer; op_Implicit goes through baseref and inherits its disposed
	/// check.
	/// </summary>
	public class CollectionHandleBase
	{
		protected unsafe directmidi.CCollection* @base;

		protected unsafe void checkbase()
		{
			if (@base == null)
			{
				throw new ArgumentNullException("Already disposed of this object");
			}
		}

		internal unsafe directmidi.CCollection* baseref()
		{
			checkbase();
			return @base;
		}

		public CollectionHandleBase()
		{
		}

		[SpecialName]
		internal unsafe directmidi.CCollection* op_Implicit()
		{
			return baseref();
		}
	}

	public class CollectionMemoryBlock : CollectionHandleBase, IDisposable
	{
		private void DisposeManaged()
		{
			FreeNative();
		}

		private unsafe void FreeNative()
		{
			if (@base != null)
			{
				directmidi.CCollection* instance = @base;
				void* result;
				if (instance != null)
				{
					result = NativeMethods.DeleteCollection(instance, 1u);
				}
				else
				{
					result = null;
				}
				@base = null;
			}
		}

		public CollectionMemoryBlock()
		{
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~CollectionMemoryBlock()
		{
			Dispose(false);
		}
	}

	public class CCollection : CollectionWrapperBase
	{
		public CCollection()
		{
		}
	}

	/// <summary>
	/// Unlike the other handle bases it has no baseref, so only this class hierarchy reaches the
	/// loader pointer.
	/// </summary>
	public class DlsLoaderHandleBase
	{
		protected unsafe directmidi.CDLSLoader* @base;

		public DlsLoaderHandleBase()
		{
		}

		protected unsafe void checkbase()
		{
			if (@base == null)
			{
				throw new ArgumentNullException("Already disposed of this object");
			}
		}
	}

	public class DlsLoaderMemoryBlock : DlsLoaderHandleBase, IDisposable
	{
		private void DisposeManaged()
		{
			FreeNative();
		}

		private unsafe void FreeNative()
		{
			if (@base != null)
			{
				directmidi.CDLSLoader* instance = @base;
				void* result;
				if (instance != null)
				{
					result = NativeMethods.DeleteDlsLoader(instance, 1u);
				}
				else
				{
					result = null;
				}
				@base = null;
			}
		}

		public DlsLoaderMemoryBlock()
		{
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~DlsLoaderMemoryBlock()
		{
			Dispose(false);
		}
	}

	public class CDLSLoader : DlsLoaderBase
	{
		/// <summary>
		/// Passes false for the final argument of the full LoadSegment overload.
		/// </summary>
		public int LoadSegment(string lpstrFileName, out CSegment Segment)
		{
			return LoadSegment(lpstrFileName, out Segment, false);
		}

		/// <summary>
		/// Passes false for the final argument of the full resource-loading overload.
		/// </summary>
		public int LoadSegmentFromResource(string strResource, string strResourceType, out CSegment Segment)
		{
			return LoadSegmentFromResource(strResource, strResourceType, out Segment, false);
		}
	}

	/// <summary>
	/// Holds a CReceiverWrapper pointer, a type outside the directmidi namespace, with the same
	/// disposed check as the other handles.
	/// </summary>
	public class ReceiverHandleBase
	{
		protected unsafe CReceiverWrapper* @base;

		public ReceiverHandleBase()
		{
		}

		protected unsafe void checkbase()
		{
			if (@base == null)
			{
				throw new ArgumentNullException("Already disposed of this object");
			}
		}

		internal unsafe CReceiverWrapper* baseref()
		{
			checkbase();
			return @base;
		}
	}

	public class ReceiverMemoryBlock : ReceiverHandleBase, IDisposable
	{
		private void DisposeManaged()
		{
			FreeNative();
		}

		private unsafe void FreeNative()
		{
			if (@base != null)
			{
				CReceiverWrapper* instance = @base;
				void* result;
				if (instance != null)
				{
					result = NativeMethods.DeleteReceiverWrapper(instance, 1u);
				}
				else
				{
					result = null;
				}
				@base = null;
			}
		}

		public ReceiverMemoryBlock()
		{
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~ReceiverMemoryBlock()
		{
			Dispose(false);
		}
	}
}
