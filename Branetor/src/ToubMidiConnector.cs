/*
 * Bridges the host to one MIDI port. Open releases any earlier devices, opens an output and an
 * input on MidiPort, marks the connector opened (which locks the panel), then sends the stored
 * Instrument as a program change. Incoming three-byte short messages are decoded into MidiMessage
 * and raised through Received. Outgoing messages go to the output device and record their channel,
 * which later program changes reuse.
 */
using System;
using Branetor.Common;
using Branetor.Forms;
using Branetor.Midi;
using Toub.Sound.Midi;

namespace Branetor
{
    /// <summary>
    /// Connects the host to one Windows MIDI port through the Toub wrapper, opening an output and
    /// an input device on the same port number.
    /// </summary>
    public class ToubMidiConnector : IConnector
    {
        #region Properties

        private ToubMidiForm form = null;
        private MidiOutput outDevice = null;
        private MidiInput inDevice = null;
        public int MidiPort { get; set; }
        bool isOpened = false;
        public byte Instrument { get; set; }
        /// <summary>
        /// Despite its name, this is set by Send from the channel of each outgoing message.
        /// ProgramChange uses it as its channel: after sending on channel 3, ProgramChange(5) sends
        /// C3 05 7F.
        /// </summary>
        public byte LastInputChannel { get; set; }

        #endregion Properties

        #region Constructor

        public ToubMidiConnector()
        {
            MidiPort = 0;
            // Open sends this default with the channel still 0, as C0 01 7F.
            Instrument = 1;
            LastInputChannel = 0;
            // Created here because the IsOpened setter writes to form.IsLocked.
            form = new ToubMidiForm(this);
        }

        #endregion Constructor

        public override string ToString()
        {
            return "Toub MIDI";
        }

        protected void inDevice_MessageReceived(object sender, ShortMessageEventArgs e)
        {
            MidiMessage decodedMessage = new MidiMessage();
            decodedMessage.Decode(new byte[] { e.Status, e.Data1, e.Data2 });
            OnReceived(decodedMessage);
        }

        #region IConnector Members

        public bool IsOpened
        {
            get
            {
                return isOpened;
            }
            set
            {
                isOpened = value;
                // The panel ignores port choices while locked, so the port cannot change under
                // open devices.
                form.IsLocked = value;
            }
        }

        public DataDirection Direction
        {
            get
            {
                return DataDirection.Both;
            }
        }

        public void Open()
        {
            // Releases devices from an earlier Open and removes the handler, so a reopen does not
            // raise each input message twice.
            Close();
            outDevice = new MidiOutput(MidiPort);
            inDevice = new MidiInput(MidiPort);
            inDevice.MessageReceived += inDevice_MessageReceived;
            // This must come before ProgramChange, which sends nothing unless the connector is
            // opened.
            IsOpened = true;
            ProgramChange(Instrument);
        }

        public void Close()
        {
            if (outDevice != null) outDevice.Close();
            if (inDevice != null)
            {
                inDevice.MessageReceived -= inDevice_MessageReceived;
                inDevice.Close();
            }
            IsOpened = false;
        }

        public void Send(IMessage message)
        {
            // Anything that is not a MidiMessage becomes null here and is dropped by the null
            // check.
            Send(message as MidiMessage);
        }

        /// <summary>
        /// Sends note and program change messages; others are not sent.
        /// </summary>
        public void Send(MidiMessage message)
        {
            if (IsOpened && message != null && message.Event != MidiEvents.Unknown && message.Event != MidiEvents.Aftertouch)
            {
                LastInputChannel = message.Channel;
                byte[] bytes = message.Encode();
                outDevice.Send(bytes[0], bytes[1], bytes[2]);
            }
        }

        /// <summary>
        /// The value is cast to byte with no range check, so 300 is stored and sent as 44.
        /// </summary>
        public void ProgramChange(int instrument)
        {
            // While closed nothing is sent; Open later sends it as Instrument.
            Instrument = (byte)instrument;
            if (IsOpened)
            {
                outDevice.Send((byte)(0xC0 | LastInputChannel), (byte)instrument, 127);
            }
        }

        public void ProgramChange(MidiProgram program)
        {
            ProgramChange(program.Number);
        }

        public event EventHandler<EventArgs<IMessage>> Received;

        protected virtual void OnReceived(IMessage message)
        {
            // With no subscribers, a received message is dropped.
            if (Received != null)
            {
                Received(this, new EventArgs<IMessage>(message));
            }
        }

        public IConfigPanel GetConfigPanel()
        {
            return form;
        }

        #endregion
    }
}
