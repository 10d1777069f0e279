/*
 * Owns a native master clock pointer. Dispose calls ReleaseNative whether or not the disposing
 * flag is set, and ReleaseNative deletes the clock through NativeMethods.DeleteMasterClock and
 * clears the field.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using directmidi;

namespace DirectMidi;

public class MasterClockBase
{
	/// <summary>
	/// Null before assignment and after release; checkbase throws ArgumentNullException in either
	/// state.
	/// </summary>
	protected unsafe directmidi.CMasterClock* @base;

	public MasterClockBase()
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

public class MasterClockOwner : MasterClockBase, IDisposable
{
	private void DisposeManaged()
	{
		ReleaseNative();
	}

	private unsafe void ReleaseNative()
	{
		if (@base != null)
		{
			directmidi.CMasterClock* clock = @base;
			if (clock != null)
			{
				NativeMethods.DeleteMasterClock(clock, 1u);
			}
			@base = null;
		}
	}

	public MasterClockOwner()
	{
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

	/// <summary>
	/// Repeated calls are harmless because ReleaseNative skips a null pointer.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
