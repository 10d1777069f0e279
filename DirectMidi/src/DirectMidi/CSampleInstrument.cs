/*
 * Owns a native sample instrument pointer. SampleInstrumentOwner frees it through
 * NativeMethods.DeleteSampleInstrument on Dispose and nulls it, and every later baseref or
 * op_Implicit call then throws. CSampleInstrument is the public type built on
 * SampleInstrumentRoot.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using directmidi;

namespace DirectMidi;

public class SampleInstrumentBase
{
	protected unsafe directmidi.CSampleInstrument* @base;

	public SampleInstrumentBase()
	{
	}

	protected unsafe void checkbase()
	{
		if (@base == null)
		{
			throw new ArgumentNullException("Already disposed of this object");
		}
	}

	internal unsafe directmidi.CSampleInstrument* baseref()
	{
		checkbase();
		return @base;
	}

	[SpecialName]
	internal unsafe directmidi.CSampleInstrument* op_Implicit()
	{
		return baseref();
	}
}

public class SampleInstrumentOwner : SampleInstrumentBase, IDisposable
{
	private void DisposeManaged()
	{
		ReleaseNative();
	}

	/// <summary>
	/// Idempotent: the null test skips the delete once the pointer has been cleared, so repeated
	/// Dispose calls free the object once.
	/// </summary>
	private unsafe void ReleaseNative()
	{
		if (@base != null)
		{
			directmidi.CSampleInstrument* instrument = @base;
			if (instrument != null)
			{
				NativeMethods.DeleteSampleInstrument(instrument, 1u);
			}
			@base = null;
		}
	}

	public SampleInstrumentOwner()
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
	/// Releases the native instrument first, then tells the runtime not to finalize this object.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

public class CSampleInstrument : SampleInstrumentRoot
{
	public CSampleInstrument()
	{
	}
}
