/*
 * Holds a MIDI channel message as an event, a channel and two data bytes. It converts the message
 * to and from a three-byte array whose first byte combines an event-specific status nibble with
 * the channel. Encode and Decode use the same status values, so for the four known events a
 * decoded message encodes back to the same three bytes.
 */
namespace Branetor.Midi
{
    public class MidiMessage : IMessage
    {
        public MidiMessage() { }

        public MidiEvents Event { get; set; }
        public byte Channel { get; set; }
        public byte Note { get; set; }
        public byte Velocity { get; set; }

        public byte[] Encode()
        {
            switch (Event)
            {
                case MidiEvents.NoteOn:
                    {
                        byte[] b = new byte[3];
                        // Channel is expected in 0–15, since higher values would change the status
                        // nibble. Example: NoteOn, channel 2, note 60, velocity 100 gives 0x92,
                        // 60, 100.
                        b[0] = (byte)(0x90 | Channel);
                        b[1] = Note;
                        b[2] = Velocity;
                        return b;
                    }
                case MidiEvents.NoteOff:
                    {
                        byte[] b = new byte[3];
                        b[0] = (byte)(0x80 | Channel);
                        b[1] = Note;
                        b[2] = Velocity;
                        return b;
                    }
                case MidiEvents.ProgramChange:
                    {
                        byte[] b = new byte[3];
                        b[0] = (byte)(0xC0 | Channel);
                        b[1] = Note;
                        b[2] = Velocity;
                        return b;
                    }
                case MidiEvents.Aftertouch:
                    {
                        byte[] b = new byte[3];
                        b[0] = (byte)(0xA0 | Channel);
                        b[1] = Note;
                        b[2] = Velocity;
                        return b;
                    }
            }

            // Unknown, or any other Event value, encodes to an empty array.
            return new byte[0];
        }

        public void Decode(byte[] bytes)
        {
            this.Event = MidiEvents.Unknown;

            // Input that is null or not exactly three bytes leaves the message as Unknown with its
            // other fields unchanged.
            if (bytes != null && bytes.Length == 3)
            {
                if ((bytes[0] & 0xF0) == 0x90)
                {
                    this.Event = MidiEvents.NoteOn;
                    // Masking out the status bits keeps the channel: 0x93 & ~0x90 = 0x03.
                    this.Channel = (byte)(bytes[0] & ~0x90);
                }
                else if ((bytes[0] & 0xF0) == 0x80)
                {
                    this.Event = MidiEvents.NoteOff;
                    this.Channel = (byte)(bytes[0] & ~0x90);
                }
                else if ((bytes[0] & 0xF0) == 0xC0)
                {
                    this.Event = MidiEvents.ProgramChange;
                    this.Channel = (byte)(bytes[0] & ~0xC0);
                }
                else if ((bytes[0] & 0xF0) == 0xA0)
                {
                    this.Event = MidiEvents.Aftertouch;
                    this.Channel = (byte)(bytes[0] & ~0xA0);
                }

                // The data bytes are copied even when the status byte matches no known event; in
                // that case Channel keeps its earlier value.
                Note = bytes[1];
                Velocity = bytes[2];
            }
        }
    }

    /// <summary>
    /// Carries one MidiMessage to MidiMessageEventHandler subscribers.
    /// </summary>
    public class MidiMessageEventArgs
    {
        public MidiMessage Result { get; set; }

        public MidiMessageEventArgs(MidiMessage message)
        {
            Result = message;
        }
    }
}
