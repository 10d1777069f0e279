// Stand-in for the Toub MIDI wrapper, which no package registry serves: only the members that
// ToubMidiConnector calls. Its devices stand in for hardware: an output device prints each short
// message it is sent on one line, and an input device raises MessageReceived for the messages
// handed to Receive.
using System;
using System.Collections.Generic;

namespace Toub.Sound.Midi
{
    /// <summary>
    /// A short MIDI message: the status byte and two data bytes.
    /// </summary>
    public class ShortMessageEventArgs : EventArgs
    {
        public ShortMessageEventArgs(byte status, byte data1, byte data2)
        {
            Status = status;
            Data1 = data1;
            Data2 = data2;
        }

        public byte Status { get; private set; }
        public byte Data1 { get; private set; }
        public byte Data2 { get; private set; }
    }

    public class MidiOutput
    {
        private readonly int deviceId;

        public MidiOutput(int deviceId)
        {
            this.deviceId = deviceId;
        }

        public void Send(byte status, byte data1, byte data2)
        {
            Console.WriteLine("Toub MIDI out {0}: {1:X2} {2:X2} {3:X2}", deviceId, status, data1, data2);
        }

        public void Close()
        {
        }
    }

    public class MidiInput
    {
        private static readonly List<MidiInput> opened = new List<MidiInput>();
        private readonly int deviceId;

        public MidiInput(int deviceId)
        {
            this.deviceId = deviceId;
            lock (opened)
            {
                opened.Add(this);
            }
        }

        public event EventHandler<ShortMessageEventArgs> MessageReceived;

        public void Close()
        {
            lock (opened)
            {
                opened.Remove(this);
            }
        }

        /// <summary>
        /// Hands a message to every open input device with this number, as if it arrived there.
        /// </summary>
        public static void Receive(int deviceId, byte status, byte data1, byte data2)
        {
            MidiInput[] devices;
            lock (opened)
            {
                devices = opened.FindAll(d => d.deviceId == deviceId).ToArray();
            }
            foreach (MidiInput device in devices)
            {
                device.MessageReceived?.Invoke(device, new ShortMessageEventArgs(status, data1, data2));
            }
        }
    }
}
