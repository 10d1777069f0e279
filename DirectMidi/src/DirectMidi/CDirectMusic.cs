/*
 * Wraps a native DirectMusic object behind a managed pointer that is released at most once. It
 * adds Initialize overloads that turn a Windows Forms control, or no window at all, into a raw
 * window handle. DirectMusicOwner frees the object through NativeMethods and nulls the pointer,
 * and after that baseref throws.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
using directmidi;

namespace DirectMidi;

public class DirectMusicBase
{
	/// <summary>
	/// Null means released or never set; checkbase and ReleaseNative both key off this.
	/// </summary>
	protected unsafe directmidi.CDirectMusic* @base;

	protected unsafe void checkbase()
	{
		if (@base == null)
		{
			throw new ArgumentNullException("Already disposed of this object");
		}
	}

	internal unsafe directmidi.CDirectMusic* baseref()
	{
		checkbase();
		return @base;
	}

	public DirectMusicBase()
	{
	}
}

public class DirectMusicOwner : DirectMusicBase, IDisposable
{
	private void DisposeManaged()
	{
		ReleaseNative();
	}

	private unsafe void ReleaseNative()
	{
		// Clearing the pointer below makes a second Dispose a no-op.
		if (@base != null)
		{
			directmidi.CDirectMusic* music = @base;
			if (music != null)
			{
				NativeMethods.DeleteDirectMusic(music, 1u);
			}
			@base = null;
		}
	}

	public DirectMusicOwner()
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

public partial class CDirectMusic : DirectMusicCore
{
	public int Initialize()
	{
		return Initialize(IntPtr.Zero);
	}

	public int Initialize(Control hWnd)
	{
		IntPtr hWnd2;
		// A null control maps to IntPtr.Zero, so callers without a window still reach the IntPtr
		// overload.
		if (hWnd != null)
		{
			hWnd2 = hWnd.Handle;
		}
		else
		{
			IntPtr zero = IntPtr.Zero;
			hWnd2 = zero;
		}
		return Initialize(hWnd2);
	}

	public int Initialize(IntPtr hWnd)
	{
		return Initialize(hWnd, null);
	}

	public int Initialize(Control hWnd, object pDirectSound)
	{
		IntPtr hWnd2;
		if (hWnd != null)
		{
			hWnd2 = hWnd.Handle;
		}
		else
		{
			IntPtr zero = IntPtr.Zero;
			hWnd2 = zero;
		}
		return Initialize(hWnd2, pDirectSound);
	}

	public CDirectMusic()
	{
	}
}
