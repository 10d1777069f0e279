/*
 * Follows the graph wrapper's pattern for a tool interface: a nullable COM pointer checked by
 * checkbase, a Dispose that ends in ReleaseNative either way, and an internal constructor taking
 * the raw pointer and an addRef flag.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using directmidi;

namespace DirectMidi;

public class ToolBase
{
	protected unsafe global::IDirectMusicTool* @base;

	public ToolBase()
	{
	}

	protected unsafe void checkbase()
	{
		if (@base == null)
		{
			throw new ArgumentNullException("Already disposed of this object");
		}
	}

	internal unsafe global::IDirectMusicTool* baseref()
	{
		checkbase();
		global::IDirectMusicTool* result = @base;
		return result;
	}
}

public partial class ToolOwner : ToolBase, IDisposable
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
}

public class IDirectMusicTool : ToolOwner
{
	/// <summary>
	/// Internal, so instances come from code such as DMUS_PMSG.pTool rather than from callers.
	/// </summary>
	internal unsafe IDirectMusicTool(global::IDirectMusicTool* @ref, [MarshalAs(UnmanagedType.U1)] bool addRef)
		: base(@ref, addRef)
	{
	}
}
