/*
 * Holds a COM graph interface pointer behind a disposable wrapper. GraphOwner's Dispose routes
 * both paths to ReleaseNative, and IDirectMusicGraph is the public type built from a raw pointer
 * and an addRef flag.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using directmidi;

namespace DirectMidi;

public class GraphBase
{
	protected unsafe global::IDirectMusicGraph* @base;

	protected unsafe void checkbase()
	{
		if (@base == null)
		{
			throw new ArgumentNullException("Already disposed of this object");
		}
	}

	internal unsafe global::IDirectMusicGraph* baseref()
	{
		checkbase();
		global::IDirectMusicGraph* result = @base;
		return result;
	}

	public GraphBase()
	{
	}
}

public partial class GraphOwner : GraphBase, IDisposable
{
	private void DisposeManaged()
	{
		ReleaseNative();
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			DisposeManaged();
		}
		else
		{
			ReleaseNative();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	public unsafe GraphOwner()
	{
		// A default-constructed owner starts with no pointer, so checkbase and baseref throw until
		// one is assigned.
		@base = null;
	}
}

public class IDirectMusicGraph : GraphOwner
{
	internal unsafe IDirectMusicGraph(global::IDirectMusicGraph* @ref, [MarshalAs(UnmanagedType.U1)] bool addRef)
		: base(@ref, addRef)
	{
	}
}
