using System;
using System.Windows.Forms;
using Branetor.Midi;

namespace Branetor.Forms
{
    /// <summary>
    /// The Windows MIDI panel for the Toub connector: its device and instrument choices go to that
    /// connector, and its settings are kept in the profile under the Toub keys.
    /// </summary>
    public class ToubMidiForm : WindowsMidiForm, IConfigPanel
    {
        private readonly ToubMidiConnector toubConnector;

        public ToubMidiForm(ToubMidiConnector connector)
        {
            toubConnector = connector;
            ((ComboBox)Controls["cmbMidiPort"]).SelectedIndexChanged += cmbMidiPort_SelectedIndexChanged;
            ((ListBox)Controls["lstInstruments"]).SelectedIndexChanged += lstInstruments_SelectedIndexChanged;
        }

        private void cmbMidiPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            MidiOutDevice dev = ((ComboBox)sender).SelectedItem as MidiOutDevice;
            // Changes while opened are ignored, as for the Sanford connector.
            if (dev != null && !toubConnector.IsOpened)
            {
                toubConnector.MidiPort = dev.DeviceId;
            }
        }

        private void lstInstruments_SelectedIndexChanged(object sender, EventArgs e)
        {
            MidiProgram instrument = ((ListBox)sender).SelectedItem as MidiProgram;
            if (instrument != null)
            {
                toubConnector.ProgramChange(instrument);
            }
        }

        public new void SetProfile(Profile profile)
        {
            if (profile != null)
            {
                base.SetProfile(new Profile() { ["WinMidiPort"] = profile["ToubMidiPort"], ["WinMidiInstrument"] = profile["ToubMidiInstrument"] });
            }
        }

        public new Profile GetProfile()
        {
            Profile profile = base.GetProfile();
            return new Profile() { ["ToubMidiPort"] = profile["WinMidiPort"], ["ToubMidiInstrument"] = profile["WinMidiInstrument"] };
        }
    }
}
