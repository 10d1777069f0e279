/*
 * Holds a native output port pointer and frees it at most once through
 * NativeMethods.DeleteOutputPort, nulling it so later access through baseref or op_Implicit
 * throws. COutputPort adds single-argument activation overloads that forward with 32 as the second
 * argument.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using directmidi;

namespace DirectMidi;

public class OutputPortBase
{
	/// <summary>
	/// Stays null until set and again after ReleaseNative; checkbase rejects it in that state.
	/// </summary>
	protected unsafe directmidi.COutputPort* @base;

	protected unsafe void checkbase()
	{
		if (@base == null)
		{
			throw new ArgumentNullException("Already disposed of this object");
		}
	}

	internal unsafe directmidi.COutputPort* baseref()
	{
		checkbase();
		return @base;
	}

	public OutputPortBase()
	{
	}

	[SpecialName]
	internal unsafe directmidi.COutputPort* op_Implicit()
	{
		return baseref();
	}
}

public class OutputPortOwner : OutputPortBase, IDisposable
{
	private void DisposeManaged()
	{
		ReleaseNative();
	}

	private unsafe void ReleaseNative()
	{
		if (@base != null)
		{
			directmidi.COutputPort* port = @base;
			if (port != null)
			{
				NativeMethods.DeleteOutputPort(port, 1u);
			}
			@base = null;
		}
	}

	public OutputPortOwner()
	{
	}

	/// <summary>
	/// Whether disposing is true or false, the same ReleaseNative runs, so both paths free the
	/// pointer the same way.
	/// </summary>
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

public class MidiOutputPort : OutputPortRoot, CMidiPort
{
	public MidiOutputPort()
	{
	}
}

public partial class COutputPort : MidiOutputPort, CMidiPort
{
	public int ActivatePort(INFOPORT InfoPort)
	{
		return ActivatePort(InfoPort, 32u);
	}

	public int ActivatePortFromInterface(IDirectMusicPort pPort)
	{
		return ActivatePortFromInterface(pPort, 32u);
	}

	public COutputPort()
	{
	}
}
