// Stand-in for the Sanford MIDI library, which no package registry serves: only the members that
// SanfordMidiConnector calls. ChannelMessage does the real work; the devices stand in for hardware:
// an output device prints each message it is sent on one line, and the one input device, number 0,
// raises ChannelMessageReceived, once recording, for the messages handed to Receive.
using System;
using System.Collections.Generic;

namespace Sanford.Multimedia.Midi
{
    public enum ChannelCommand
    {
        NoteOff = 0x80,
        NoteOn = 0x90,
        ProgramChange = 0xC0
    }

    /// <summary>
    /// A channel message: command, channel 0 to 15 and two data bytes 0 to 127.
    /// </summary>
    public class ChannelMessage
    {
        public ChannelMessage(ChannelCommand command, int midiChannel, int data1, int data2)
        {
            if (midiChannel < 0 || midiChannel > 15)
            {
                throw new ArgumentOutOfRangeException("midiChannel");
            }
            if (data1 < 0 || data1 > 127)
            {
                throw new ArgumentOutOfRangeException("data1");
            }
            if (data2 < 0 || data2 > 127)
            {
                throw new ArgumentOutOfRangeException("data2");
            }
            Command = command;
            MidiChannel = midiChannel;
            Data1 = data1;
            Data2 = data2;
        }

        public ChannelCommand Command { get; private set; }
        public int MidiChannel { get; private set; }
        public int Data1 { get; private set; }
        public int Data2 { get; private set; }
    }

    public class ChannelMessageEventArgs : EventArgs
    {
        public ChannelMessageEventArgs(ChannelMessage message)
        {
            Message = message;
        }

        public ChannelMessage Message { get; private set; }
    }

    public class OutputDevice
    {
        private readonly int deviceID;

        public OutputDevice(int deviceID)
        {
            this.deviceID = deviceID;
        }

        public void Send(ChannelMessage message)
        {
            Console.WriteLine("Sanford MIDI out {0}: {1:X2} {2:X2} {3:X2}", deviceID, (int)message.Command | message.MidiChannel, message.Data1, message.Data2);
        }

        public void Close()
        {
        }
    }

    public class InputDevice
    {
        private static readonly List<InputDevice> opened = new List<InputDevice>();
        private readonly int deviceID;
        private bool recording;

        public InputDevice(int deviceID)
        {
            if (deviceID < 0 || deviceID >= DeviceCount)
            {
                throw new ArgumentOutOfRangeException("deviceID");
            }
            this.deviceID = deviceID;
            lock (opened)
            {
                opened.Add(this);
            }
        }

        public static int DeviceCount
        {
            get { return 1; }
        }

        public event EventHandler<ChannelMessageEventArgs> ChannelMessageReceived;

        public void StartRecording()
        {
            recording = true;
        }

        public void Close()
        {
            lock (opened)
            {
                opened.Remove(this);
            }
        }

        /// <summary>
        /// Hands a message to every open, recording input device with this number, as if it arrived
        /// there.
        /// </summary>
        public static void Receive(int deviceID, ChannelMessage message)
        {
            InputDevice[] devices;
            lock (opened)
            {
                devices = opened.FindAll(d => d.deviceID == deviceID && d.recording).ToArray();
            }
            foreach (InputDevice device in devices)
            {
                device.ChannelMessageReceived?.Invoke(device, new ChannelMessageEventArgs(message));
            }
        }
    }
}
