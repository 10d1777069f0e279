/*
 * Gives each interface wrapper its constructor and its release step. The constructor stores the
 * raw interface pointer in @base and, if asked, adds one COM reference through
 * NativeMethods.AddRefInterface. The release step hands one reference back through
 * ReleaseInterface and clears @base. Both calls go through IUnknown, which every COM interface
 * begins with, so one pair of helpers serves all the wrapped interfaces.
 */
using System.Runtime.InteropServices;

namespace DirectMidi;

// The interface wrappers hold one COM reference each: taken at construction when addRef is set,
// given back once when the wrapper is released.

public partial class DisposableWavesReverb
{
	/// <summary>
	/// With fAddRef false, the wrapper adopts a reference the caller already holds, so the caller
	/// must not release that one itself. With true, the caller keeps its own reference and the
	/// wrapper holds a second. The bool is marshaled as a single byte.
	/// </summary>
	internal unsafe DisposableWavesReverb(global::IDirectSoundFXWavesReverb* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		@base = pRef;
		if (fAddRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)pRef);
		}
	}

	private unsafe void FreeUnmanaged()
	{
		// Clearing @base after the release makes any later call do nothing, so one wrapper never
		// gives back more than one reference.
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class DisposableGargle
{
	/// <summary>
	/// Same ownership rule as the reverb wrapper: one reference per wrapper, taken here only when
	/// fAddRef is true.
	/// </summary>
	internal unsafe DisposableGargle(global::IDirectSoundFXGargle* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		@base = pRef;
		if (fAddRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)pRef);
		}
	}

	private unsafe void FreeUnmanaged()
	{
		// The null test also covers a wrapper built around a null pointer, which then releases
		// nothing.
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class DisposableChorus
{
	internal unsafe DisposableChorus(global::IDirectSoundFXChorus* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		@base = pRef;
		if (fAddRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)pRef);
		}
	}

	private unsafe void FreeUnmanaged()
	{
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class DisposableFlanger
{
	internal unsafe DisposableFlanger(global::IDirectSoundFXFlanger* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		@base = pRef;
		if (fAddRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)pRef);
		}
	}

	private unsafe void FreeUnmanaged()
	{
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class DisposableEcho
{
	internal unsafe DisposableEcho(global::IDirectSoundFXEcho* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		@base = pRef;
		if (fAddRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)pRef);
		}
	}

	private unsafe void FreeUnmanaged()
	{
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class DisposableDistortion
{
	internal unsafe DisposableDistortion(global::IDirectSoundFXDistortion* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		@base = pRef;
		if (fAddRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)pRef);
		}
	}

	private unsafe void FreeUnmanaged()
	{
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class DisposableCompressor
{
	internal unsafe DisposableCompressor(global::IDirectSoundFXCompressor* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		@base = pRef;
		if (fAddRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)pRef);
		}
	}

	private unsafe void FreeUnmanaged()
	{
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class DisposableParamEq
{
	internal unsafe DisposableParamEq(global::IDirectSoundFXParamEq* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		@base = pRef;
		if (fAddRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)pRef);
		}
	}

	private unsafe void FreeUnmanaged()
	{
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class DisposableI3DL2Reverb
{
	internal unsafe DisposableI3DL2Reverb(global::IDirectSoundFXI3DL2Reverb* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		@base = pRef;
		if (fAddRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)pRef);
		}
	}

	private unsafe void FreeUnmanaged()
	{
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class DisposableReferenceClock
{
	internal unsafe DisposableReferenceClock(global::IReferenceClock* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		@base = pRef;
		if (fAddRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)pRef);
		}
	}

	private unsafe void FreeUnmanaged()
	{
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class DisposableSegment
{
	internal unsafe DisposableSegment(global::IDirectMusicSegment* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		@base = pRef;
		if (fAddRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)pRef);
		}
	}

	private unsafe void FreeUnmanaged()
	{
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class DisposablePort
{
	/// <summary>
	/// Built with fAddRef true, the wrapper keeps the port's interface alive until it is released,
	/// whatever the code that handed over the pointer does with its own reference.
	/// </summary>
	internal unsafe DisposablePort(global::IDirectMusicPort* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		@base = pRef;
		if (fAddRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)pRef);
		}
	}

	private unsafe void FreeUnmanaged()
	{
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class DisposablePerformance
{
	internal unsafe DisposablePerformance(global::IDirectMusicPerformance* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
	{
		@base = pRef;
		if (fAddRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)pRef);
		}
	}

	private unsafe void FreeUnmanaged()
	{
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class GraphOwner
{
	/// <summary>
	/// GraphOwner and ToolOwner keep the same contract under the names addRef and ReleaseNative.
	/// </summary>
	internal unsafe GraphOwner(global::IDirectMusicGraph* @ref, [MarshalAs(UnmanagedType.U1)] bool addRef)
	{
		@base = @ref;
		if (addRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)@ref);
		}
	}

	private unsafe void ReleaseNative()
	{
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}

public partial class ToolOwner
{
	internal unsafe ToolOwner(global::IDirectMusicTool* @ref, [MarshalAs(UnmanagedType.U1)] bool addRef)
	{
		@base = @ref;
		if (addRef)
		{
			NativeMethods.AddRefInterface((global::IUnknown*)@ref);
		}
	}

	private unsafe void ReleaseNative()
	{
		if (@base != null)
		{
			NativeMethods.ReleaseInterface((global::IUnknown*)@base);
			@base = null;
		}
	}
}
