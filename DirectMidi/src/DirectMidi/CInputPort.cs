/*
 * Adds single-argument ActivatePort overloads to the input port; each forwards to the two-argument
 * form with 32 as the second argument.
 */
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using directmidi;

namespace DirectMidi;

public partial class CInputPort : MidiInputPort, CMidiPort
{
	public int ActivatePort(INFOPORT InfoPort)
	{
		return ActivatePort(InfoPort, 32u);
	}

	public int ActivatePortFromInterface(IDirectMusicPort pPort)
	{
		return ActivatePortFromInterface(pPort, 32u);
	}

	public CInputPort()
	{
	}
}
