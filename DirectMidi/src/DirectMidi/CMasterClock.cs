/*
 * Public master clock type; its behaviour comes from MasterClockRoot.
 */
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using directmidi;

namespace DirectMidi;

public class CMasterClock : MasterClockRoot
{
	public CMasterClock()
	{
	}
}
