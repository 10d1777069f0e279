/*
 * Owns a native input port pointer and frees it once through NativeMethods.DeleteInputPort, then
 * nulls it so later checkbase calls throw. MidiInputPort is the public base built on
 * InputPortRoot.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using directmidi;

namespace DirectMidi;

public class InputPortBase
{
	protected unsafe directmidi.CInputPort* @base;

	public InputPortBase()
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

public class InputPortOwner : InputPortBase, IDisposable
{
	private void DisposeManaged()
	{
		ReleaseNative();
	}

	private unsafe void ReleaseNative()
	{
		if (@base != null)
		{
			directmidi.CInputPort* port = @base;
			if (port != null)
			{
				NativeMethods.DeleteInputPort(port, 1u);
			}
			@base = null;
		}
	}

	public InputPortOwner()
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

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

public class MidiInputPort : InputPortRoot, CMidiPort
{
	public MidiInputPort()
	{
	}
}
