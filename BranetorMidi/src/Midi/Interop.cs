/*
 * Declares Windows multimedia (winmm) calls for counting and describing MIDI output devices,
 * opening and closing input and output ports, and linking an input to an output. It also declares
 * the capabilities structure that the describe call fills.
 */
namespace Branetor.Midi
{
    using System;
    using System.Runtime.InteropServices;

    public class Interop
    {
        [DllImport("winmm.dll", EntryPoint = "midiOutGetNumDevs")] 
        public static extern int midiOutGetNumDevs();
        /// <summary>
        /// Fills caps for a device ID from 0 to midiOutGetNumDevs() minus one. The size argument
        /// should be Marshal.SizeOf of MidiOutCaps, so the driver knows how much it may write.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "midiOutGetDevCaps")] 
        public static extern int midiOutGetDevCaps(int deviceID, ref MidiOutCaps caps, int sizeOfMidiOutCaps);

        [DllImport("winmm.dll", EntryPoint = "midiConnect")]
        public static extern int midiConnect(IntPtr hMidi, IntPtr hMidiOut, IntPtr pReserved);
        [DllImport("winmm.dll", EntryPoint = "midiDisconnect")]
        public static extern int midiDisconnect(IntPtr hMidi, IntPtr hMidiOut, IntPtr pReserved);

        /// <summary>
        /// Writes the opened handle into lphMidiOut, and that handle must later be passed to
        /// midiOutClose. As with the other winmm calls here, a return of 0 means success and a
        /// nonzero value is an error code.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "midiOutOpen", CharSet = CharSet.Ansi)]
        public static extern int midiOutOpen(ref IntPtr lphMidiOut, int uDeviceID, IntPtr dwCallback, int dwInstance, int dwFlags);
        [DllImport("winmm.dll", EntryPoint = "midiOutClose", CharSet = CharSet.Ansi)] 
        public static extern int midiOutClose(IntPtr hMidiOut);

        [DllImport("winmm.dll", EntryPoint = "midiInOpen", CharSet = CharSet.Ansi)]
        public static extern int midiInOpen(ref IntPtr lphMidiIn, int uDeviceID, IntPtr dwCallback, int dwInstance, int dwFlags);
        [DllImport("winmm.dll", EntryPoint = "midiInClose", CharSet = CharSet.Ansi)]
        public static extern int midiInClose(IntPtr hMidiIn);
        [DllImport("winmm.dll", EntryPoint = "midiInMessage", CharSet = CharSet.Ansi)]
        public static extern int midiInMessage(int uDeviceID, int msg, IntPtr dw1, IntPtr dw2);

        /// <summary>
        /// Sequential layout mirrors the native output capabilities record, so field order and
        /// sizes must not change or the marshalled data shifts.
        /// </summary>
        public struct MidiOutCaps
        {
            public short mid;
            public short pid;
            public int driverVersion;
            /// <summary>
            /// The native name is a fixed 32-character buffer, read as a string up to its
            /// terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string name;
            public short technology;
            public short voices;
            public short notes;
            public short channelMask;
            public int support;
        }
    }
}
