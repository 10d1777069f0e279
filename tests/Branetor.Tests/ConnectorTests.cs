/*
 * Drives each connector for real, reading what was sent from console lines, UDP datagrams or a
 * serial pseudo-terminal, and injecting input to see what is raised. Field reaches the private
 * controls of a config panel, so a test can change a selection the way a user would. The serial
 * test starts socat and kills it in every case.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Branetor.Common;
using Branetor.Forms;
using Branetor.Midi;
using Xunit;

namespace Branetor.Tests
{
    /// <summary>
    /// Each connector through its own code: what is sent goes out, what arrives is raised decoded.
    /// </summary>
    [Collection("Console")]
    public class ConnectorTests
    {
        /// <summary>
        /// Console.Out is process-wide, which is why the class belongs to the Console collection:
        /// xUnit runs no two tests of one collection in parallel, so two captures cannot swap the
        /// writer under each other. The finally restores the old writer even when action throws,
        /// and the exception still propagates.
        /// </summary>
        internal static string CaptureConsole(Action action)
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        internal static T Field<T>(object owner, string name)
        {
            Type type = owner.GetType();
            // Only non-public instance fields count, searched from the runtime type up through its
            // base types. A name found on no type walks past object to null, and the next GetField
            // then throws NullReferenceException.
            while (type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null)
            {
                type = type.BaseType;
            }
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static MidiMessage NoteOn(byte channel, byte note, byte velocity)
        {
            return new MidiMessage() { Event = MidiEvents.NoteOn, Channel = channel, Note = note, Velocity = velocity };
        }

        private static MidiMessage ReceiveOne(IConnector connector, Action deliver)
        {
            MidiMessage received = null;
            var arrived = new ManualResetEventSlim();
            // The handler is attached before deliver runs, so a message raised synchronously
            // inside deliver is still caught; received stays null if the result is not a
            // MidiMessage.
            connector.Received += (s, e) => { received = e.Result as MidiMessage; arrived.Set(); };
            deliver();
            Assert.True(arrived.Wait(TimeSpan.FromSeconds(5)));
            return received;
        }

        [Fact]
        public void SanfordConnectorSendsNotesProgramChangesAndReceives()
        {
            var connector = new SanfordMidiConnector();
            var panel = (WindowsMidiForm)connector.GetConfigPanel();
            Assert.Equal(2, Field<ComboBox>(panel, "cmbMidiPort").Items.Count);
            Assert.Equal(128, Field<ListBox>(panel, "lstInstruments").Items.Count);
            string output = CaptureConsole(() =>
            {
                // The selected index plus one appears as the program byte: index 2 chosen before
                // Open gives C0 03, and index 4 chosen later gives C9 05 on channel 9, the channel
                // of the last note.
                Field<ListBox>(panel, "lstInstruments").SelectedIndex = 2;
                connector.Open();
                connector.Send(NoteOn(9, 60, 100));
                Field<ListBox>(panel, "lstInstruments").SelectedIndex = 4;
                connector.Send(NoteOn(16, 60, 100));
            });
            Assert.Contains("Sanford MIDI out 0: C0 03 7F", output);
            // 0x99 is note on (0x90) plus channel 9; 3C and 64 are note 60 and velocity 100.
            Assert.Contains("Sanford MIDI out 0: 99 3C 64", output);
            Assert.Contains("Sanford MIDI out 0: C9 05 7F", output);
            // Channel 16 must not be cut to four bits: 16 & 0x0F is 0, which would print a 90
            // status for the second note.
            Assert.DoesNotContain(" 90 3C", output);

            MidiMessage received = ReceiveOne(connector, () => Sanford.Multimedia.Midi.InputDevice.Receive(0,
                new Sanford.Multimedia.Midi.ChannelMessage(Sanford.Multimedia.Midi.ChannelCommand.NoteOn, 2, 64, 90)));
            Assert.Equal(MidiEvents.NoteOn, received.Event);
            Assert.Equal(2, received.Channel);
            Assert.Equal(64, received.Note);
            connector.Close();

            // The stand-in's second output device has no input device at its number.
            var synth = new SanfordMidiConnector() { MidiPort = 1 };
            Assert.Contains("Sanford MIDI out 1: C0 01 7F", CaptureConsole(synth.Open));
            Assert.True(synth.IsOpened);
            synth.Close();
        }

        [Fact]
        public void MidiPanelsRestoreDeviceAndInstrumentFromTheirProfile()
        {
            var sanford = new SanfordMidiConnector();
            var toub = new ToubMidiConnector();
            foreach (IConfigPanel panel in new IConfigPanel[] { sanford.GetConfigPanel(), toub.GetConfigPanel() })
            {
                Field<ComboBox>(panel, "cmbMidiPort").SelectedIndex = 1;
                Field<ListBox>(panel, "lstInstruments").SelectedIndex = 7;
                // Each panel is set to port 1 and instrument 7, saved, reset to 0, then restored
                // from the saved profile; both selections must come back, and MidiPort on the
                // owning connector must follow.
                Profile saved = panel.GetProfile();
                Field<ComboBox>(panel, "cmbMidiPort").SelectedIndex = 0;
                Field<ListBox>(panel, "lstInstruments").SelectedIndex = 0;

                panel.SetProfile(saved);

                Assert.Equal(1, Field<ComboBox>(panel, "cmbMidiPort").SelectedIndex);
                Assert.Equal(7, Field<ListBox>(panel, "lstInstruments").SelectedIndex);
            }
            Assert.Equal(1, sanford.MidiPort);
            Assert.Equal(1, toub.MidiPort);
            // A new connector's panel must not carry the earlier instance's port; its profile has
            // no WinMidiPort key at all.
            Assert.Null(new ToubMidiConnector().GetConfigPanel().GetProfile()["WinMidiPort"]);
        }

        [Fact]
        public void ToubConnectorSendsNotesAndReceives()
        {
            var connector = new ToubMidiConnector() { MidiPort = 1 };
            string output = CaptureConsole(() =>
            {
                connector.Open();
                connector.Send(NoteOn(3, 60, 100));
                connector.Send(new MidiMessage() { Event = MidiEvents.Aftertouch, Note = 60 });
                Field<ListBox>(connector.GetConfigPanel(), "lstInstruments").SelectedIndex = 4;
            });
            Assert.Contains("Toub MIDI out 1: C3 05 7F", output);
            // Open alone yields C0 01, and the later selection of index 4 goes out as C3 05 on
            // channel 3, the channel of the preceding note.
            Assert.Contains("Toub MIDI out 1: C0 01 7F", output);
            Assert.Contains("Toub MIDI out 1: 93 3C 64", output);
            // The aftertouch send must write nothing, because any status from 0xA0 to 0xAF would
            // print as a byte starting with A.
            Assert.DoesNotContain(" A", output);

            // 0x85 is note off (0x80) on channel 5, so this must decode to NoteOff on channel 5
            // with note 61.
            MidiMessage received = ReceiveOne(connector, () => Toub.Sound.Midi.MidiInput.Receive(1, 0x85, 61, 0));
            Assert.Equal(MidiEvents.NoteOff, received.Event);
            Assert.Equal(5, received.Channel);
            Assert.Equal(61, received.Note);
            connector.Close();
        }

        [Fact]
        public void UdpConnectorSendsAndReceivesDatagrams()
        {
            // Port 0 lets the system choose a free port, for both the remote client and the
            // connector's LocalPort; the sender address caught in from is where the reply goes.
            using (var remote = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var connector = new UdpConnector()
                {
                    RemoteHost = "127.0.0.1",
                    RemotePort = ((IPEndPoint)remote.Client.LocalEndPoint).Port.ToString(),
                    LocalPort = "0"
                };
                connector.Open();
                connector.Send(NoteOn(1, 60, 100));
                remote.Client.ReceiveTimeout = 5000;
                IPEndPoint from = null;
                Assert.Equal(new byte[] { 0x91, 60, 100 }, remote.Receive(ref from));

                MidiMessage received = ReceiveOne(connector, () => remote.Send(new byte[] { 0x80, 62, 0 }, 3, from));
                Assert.Equal(MidiEvents.NoteOff, received.Event);
                Assert.Equal(62, received.Note);
                connector.Close();

                // A LocalPort that is not a number must fail in Open with FormatException.
                Assert.Throws<FormatException>(() => new UdpConnector() { LocalPort = "midi" }.Open());
            }
        }

        [Fact]
        public void DirectMidiConnectorListsLoadsAndPlaysInstruments()
        {
            var connector = new DirectMidiConnector();
            var panel = (DirectMidiForm)connector.GetConfigPanel();
            var instruments = Field<ListBox>(panel, "lstInstruments");
            connector.Open();
            Assert.True(connector.IsOpened);
            Assert.Equal("DirectMusic stand-in software synthesizer", Field<ComboBox>(panel, "cmbDevices").Items[0].ToString());
            // Opening fills the device list and the nine default instruments; the one at index 5
            // is named Violin in the printed report.
            Assert.Equal(9, instruments.Items.Count);

            instruments.SelectedIndex = 5;
            Assert.Contains("90 3C 64 channel 0 on Violin", CaptureConsole(() => connector.Send(NoteOn(0, 60, 100))));

            // test.dls is read from the test output folder, so it must be copied there. Loading it
            // replaces the instrument list, and btnDefault later brings back the nine defaults.
            connector.LoadDLS(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "test.dls"));
            Assert.Equal(new[] { "Music Box", "Sawtooth Lead" }, new[] { instruments.Items[0].ToString(), instruments.Items[1].ToString() });
            instruments.SelectedIndex = 1;
            Assert.Contains("on Sawtooth Lead", CaptureConsole(() => connector.Send(NoteOn(0, 60, 100))));

            Field<Button>(panel, "btnDefault").PerformClick();
            Assert.Equal(9, instruments.Items.Count);
            connector.Close();
            Assert.False(connector.IsOpened);
        }

        [Fact]
        public void SerialConnectorCarriesThreeByteMessages()
        {
            string folder = Path.Combine(Path.GetTempPath(), "branetor-serial-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string a = Path.Combine(folder, "A"), b = Path.Combine(folder, "B");
            // socat links two raw pseudo-terminals with echo off, so bytes written at one end
            // arrive unchanged at the other; a and b are symlinks to them.
            var socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + a + " pty,raw,echo=0,link=" + b) { UseShellExecute = false });
            try
            {
                // Waits up to 50 × 100 ms for both links; if they never appear, the test goes on
                // and Open fails.
                for (int i = 0; i < 50 && !(File.Exists(a) && File.Exists(b)); i++)
                {
                    Thread.Sleep(100);
                }
                var connector = new SerialPortConnector() { PortName = a };
                connector.Open();
                using (var other = new FileStream(b, FileMode.Open, FileAccess.ReadWrite))
                {
                    connector.Send(NoteOn(0, 60, 100));
                    var bytes = new byte[3];
                    // Read can return fewer bytes than asked, so this loops until all three have
                    // arrived.
                    for (int read = 0; read < 3;)
                    {
                        read += other.Read(bytes, read, 3 - read);
                    }
                    Assert.Equal(new byte[] { 0x90, 60, 100 }, bytes);

                    MidiMessage received = ReceiveOne(connector, () =>
                    {
                        // The leading 0x3C is below 0x80, a data byte with no status before it; it
                        // must be skipped so that 0x82 61 0 decodes as NoteOff on channel 2.
                        other.Write(new byte[] { 0x3C, 0x82, 61, 0 }, 0, 4);
                        other.Flush();
                    });
                    Assert.Equal(MidiEvents.NoteOff, received.Event);
                    Assert.Equal(2, received.Channel);
                    Assert.Equal(61, received.Note);
                }
                connector.Close();
                Assert.ThrowsAny<IOException>(() => new SerialPortConnector() { PortName = Path.Combine(folder, "missing") }.Open());
            }
            finally
            {
                // Killing socat in finally keeps it from outliving the test when an assertion
                // fails.
                socat.Kill();
                socat.WaitForExit();
            }
        }
    }
}
