using System;
using Branetor.Common;
using Branetor.Forms;
using Branetor.Midi;
using Sanford.Multimedia.Midi;

namespace Branetor
{
    /// <summary>
    /// Connects the host to one Windows MIDI port, opening an output and an input device on the
    /// same port number.
    /// </summary>
    public class SanfordMidiConnector : IConnector
    {
        #region Properties

        private WindowsMidiForm form = null;
        private OutputDevice outDevice = null;
        private InputDevice inDevice = null;
        public int MidiPort { get; set; }
        bool isOpened = false;
        public byte Instrument { get; set; }
        public byte LastInputChannel { get; set; }

        #endregion Properties

        #region Constructor

        public SanfordMidiConnector()
        {
            MidiPort = 0;
            Instrument = 1;
            LastInputChannel = 0;
            // Created here because the IsOpened setter writes to form.IsLocked, and Close calls
            // that setter.
            form = new WindowsMidiForm(this);
        }

        #endregion Constructor

        #region Overridden members

        /// <summary>
        /// Returns the display name of the connector.
        /// </summary>
        public override string ToString()
        {
            return "Sanford MIDI";
        }

        #endregion Overridden members

        #region Event raiser

        protected void inDevice_ChannelMessageReceived(object sender, ChannelMessageEventArgs e)
        {
            MidiMessage DecodedMessage = new MidiMessage();
            DecodedMessage.Event = e.Message.Command == ChannelCommand.NoteOn ? MidiEvents.NoteOn
                : e.Message.Command == ChannelCommand.NoteOff ? MidiEvents.NoteOff
                : e.Message.Command == ChannelCommand.ProgramChange ? MidiEvents.ProgramChange : MidiEvents.Unknown;
            // Data1 and Data2 become Note and Velocity whatever the command is, so for non-note
            // messages they hold that command's own data bytes.
            DecodedMessage.Channel = (byte)e.Message.MidiChannel;
            DecodedMessage.Note = (byte)e.Message.Data1;
            DecodedMessage.Velocity = (byte)e.Message.Data2;
            OnReceived(DecodedMessage);
        }

        #endregion Event raiser

        #region IConnector Members

        /// <summary>
        /// Gets and sets if the connector is opened.
        /// </summary>
        public bool IsOpened
        {
            get
            {
                return isOpened;
            }
            set
            {
                isOpened = value;
                form.IsLocked = value;
            }
        }
        /// <summary>
        /// Gets the direction in which the connector communicates.
        /// </summary>
        public DataDirection Direction
        {
            get
            {
                return DataDirection.Both;
            }
        }

        /// <summary>
        /// Open the connector.
        /// </summary>
        public void Open()
        {
            // Releases any devices from an earlier Open and unhooks the handler, so reopening
            // never subscribes it twice.
            Close();
            outDevice = new OutputDevice(MidiPort);
            // A port with no input device at its number, such as a software synth, opens for
            // output only.
            inDevice = MidiPort < InputDevice.DeviceCount ? new InputDevice(MidiPort) : null;
            if (inDevice != null)
            {
                inDevice.ChannelMessageReceived += new EventHandler<ChannelMessageEventArgs>(inDevice_ChannelMessageReceived);
                inDevice.StartRecording();
            }
            // If a constructor throws, Open leaves before this line and IsOpened stays false from
            // Close.
            IsOpened = (outDevice != null);
            // Must follow IsOpened, because ProgramChange sends nothing while closed.
            ProgramChange(Instrument);
        }

        /// <summary>
        /// Close the connector.
        /// </summary>
        public void Close()
        {
            if (outDevice != null) outDevice.Close();
            if (inDevice != null)
            {
                // A new delegate for the same target and method compares equal, so this removes
                // the one added in Open.
                inDevice.ChannelMessageReceived -= new EventHandler<ChannelMessageEventArgs>(inDevice_ChannelMessageReceived);
                inDevice.Close();
            }
            IsOpened = false;
        }

        /// <summary>
        /// Sends a message to the connector.
        /// </summary>
        /// <param name="message">Message to be sent.</param>
        public void Send(IMessage message)
        {
            // Anything that is not a MidiMessage becomes null here and is ignored.
            Send(message as MidiMessage);
        }

        /// <summary>
        /// Sends a message to the connector.
        /// </summary>
        /// <param name="message">Message to be sent.</param>
        public void Send(MidiMessage message)
        {
            if (IsOpened && message != null)
            {
                // Any exception from building or sending is dropped, so an invalid message is
                // silently not sent.
                try
                {
                    // A later ProgramChange goes to the channel last sent on.
                    LastInputChannel = message.Channel;
                    
                    ChannelMessage cm = null;
                    // Other events leave cm null and nothing is sent.
                    switch (message.Event)
                    {
                        case MidiEvents.NoteOn:
                            cm = new ChannelMessage(ChannelCommand.NoteOn, message.Channel, message.Note, message.Velocity);
                            break;

                        case MidiEvents.NoteOff:
                            cm = new ChannelMessage(ChannelCommand.NoteOff, message.Channel, message.Note, message.Velocity);
                            break;

                        case MidiEvents.ProgramChange:
                            // Note carries the program number here.
                            cm = new ChannelMessage(ChannelCommand.ProgramChange, message.Channel, message.Note, message.Velocity);
                            break;
                    }
                    if (cm != null)
                    {
                        outDevice.Send(cm);
                    }
                }
                catch { }
            }
        }

        public void ProgramChange(int instrument)
        {
            // While closed nothing is sent; Open later sends it as Instrument.
            Instrument = (byte)instrument;
            if (IsOpened)
            {
                // Not wrapped in a try, so send errors reach the caller, such as the instrument
                // list handler.
                outDevice.Send(new ChannelMessage(ChannelCommand.ProgramChange, LastInputChannel, instrument, 127));
            }
        }

        public void ProgramChange(MidiProgram program)
        {
            ProgramChange(program.Number);
        }

        /// <summary>
        /// Event is triggered when a message is received from the MIDI input.
        /// </summary>
        public event EventHandler<EventArgs<IMessage>> Received;
        // The event-invoking method that derived classes can override.
        protected virtual void OnReceived(IMessage message)
        {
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
