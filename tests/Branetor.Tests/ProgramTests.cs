/*
 * Drives the program's MainForm through the controls of its RedirectForm. Controls are reached by
 * field name through Field and set as a user would. Each instance points Config.RegistryRootPath
 * at a fresh registry key before the form is built, then deletes that key on dispose. The tests
 * cover UDP-to-UDP forwarding with octave shift and reopening, profile creation, restore, save and
 * delete, and a plugin dropped into the plugin folder. The Console collection stops xUnit from
 * running these alongside other tests in that collection, since they change the same static
 * configuration.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Branetor.Common;
using Branetor.Forms;
using Branetor.Midi;
using Microsoft.Win32;
using Xunit;
using static Branetor.Tests.ConnectorTests;

namespace Branetor.Tests
{
    /// <summary>
    /// The program's own window, as Program.Main makes it, against a registry root of its own.
    /// </summary>
    [Collection("Console")]
    public class ProgramTests : IDisposable
    {
        private readonly string root = "Software\\BranetorTests\\Program" + Guid.NewGuid().ToString("N");
        private readonly MainForm main;
        private readonly RedirectForm redirect;

        public ProgramTests()
        {
            // Must be set before MainForm is created so the form reads and writes only this test's
            // key.
            Config.RegistryRootPath = root;
            main = new MainForm();
            main.Show();
            redirect = main.RedirectForm;
        }

        public void Dispose()
        {
            main.Close();
            main.Dispose();
            Registry.CurrentUser.DeleteSubKeyTree(root, false);
        }

        /// <summary>
        /// Polls up to 500 times with 10 ms sleeps, about five seconds. Application.DoEvents lets
        /// UI-thread work such as log updates and plugin discovery run between polls. The final
        /// assert turns a timeout into a failure.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        /// <summary>
        /// Matches by ToString. First throws if no item has that text.
        /// </summary>
        private void Choose(string comboBox, string item)
        {
            ComboBox combo = Field<ComboBox>(redirect, comboBox);
            combo.SelectedItem = combo.Items.Cast<object>().First(o => o.ToString() == item);
        }

        private void Click(string button)
        {
            Field<Button>(redirect, button).PerformClick();
        }

        /// <summary>
        /// The remote port is where the connector sends and the local port is where it listens.
        /// </summary>
        private static void SetUdp(IConnector connector, int localPort, int remotePort)
        {
            object panel = connector.GetConfigPanel();
            Field<TextBox>(panel, "txtRemoteHost").Text = "127.0.0.1";
            Field<TextBox>(panel, "txtRemotePort").Text = remotePort.ToString();
            Field<TextBox>(panel, "txtLocalPort").Text = localPort.ToString();
        }

        /// <summary>
        /// Binding to port 0 lets the system pick an unused port. The socket is closed on return so
        /// the form can bind that port itself.
        /// </summary>
        private static int FreePort()
        {
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
        }

        [Fact]
        public void UdpToUdpIsShiftedLoggedAndSentOnceAfterReconnecting()
        {
            using (var sender = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            using (var synth = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // The width is recorded to check that showing the UDP config panels doesn't resize
                // the main form.
                int port1 = FreePort(), port2 = FreePort(), width = main.Width;
                Choose("cmbInput", "UDP");
                Choose("cmbOutput", "UDP");
                Assert.Equal(width, main.Width);
                // Input listens on port1 and output listens on port2, and output sends to synth.
                // Packets sent from sender to port1 should therefore arrive at synth.
                SetUdp(redirect.Input, port1, ((IPEndPoint)sender.Client.LocalEndPoint).Port);
                SetUdp(redirect.Output, port2, ((IPEndPoint)synth.Client.LocalEndPoint).Port);
                Choose("cmbOctaveShift", "+1");
                Click("btnOpen");
                Assert.True(redirect.IsOpened);

                // A missing packet fails after five seconds instead of blocking the test.
                synth.Client.ReceiveTimeout = 5000;
                IPEndPoint from = null;
                sender.Send(new byte[] { 0x90, 60, 100 }, 3, new IPEndPoint(IPAddress.Loopback, port1));
                // Shifting +1 octave adds 12 to the note, so 60 becomes 72, while status and
                // velocity pass unchanged.
                Assert.Equal(new byte[] { 0x90, 72, 100 }, synth.Receive(ref from));
                // Logging is checked separately by pumping, because the log line may appear after
                // the packet is received.
                Pump(() => main.LogLines.Cast<string>().Any(line => line.StartsWith("->") && line.Contains("NoteOn")));

                // With no shift selected, OctaveShift is expected to read as 0.
                Field<ComboBox>(redirect, "cmbOctaveShift").SelectedIndex = -1;
                Assert.Equal(0, redirect.OctaveShift);
                Choose("cmbOctaveShift", "0");
                sender.Send(new byte[] { 0x80, 60, 0 }, 3, new IPEndPoint(IPAddress.Loopback, port1));
                Assert.Equal(new byte[] { 0x80, 60, 0 }, synth.Receive(ref from));

                // btnOpen toggles, so two clicks close the connection and reopen it.
                Click("btnOpen");
                Assert.False(redirect.IsOpened);
                Click("btnOpen");
                Assert.True(redirect.IsOpened);
                sender.Send(new byte[] { 0x90, 64, 90 }, 3, new IPEndPoint(IPAddress.Loopback, port1));
                Assert.Equal(new byte[] { 0x90, 64, 90 }, synth.Receive(ref from));
                // After one forwarded packet, nothing more should arrive. The receive must time
                // out, showing that reopening doesn't forward the message twice.
                synth.Client.ReceiveTimeout = 500;
                Assert.Throws<SocketException>(() => synth.Receive(ref from));
                // Closes the connectors so their ports are released before the test's clients are
                // disposed.
                Click("btnOpen");
            }
        }

        [Fact]
        public void ProfilesAreCreatedRestoredRememberedAndDeleted()
        {
            Choose("cmbInput", "UDP");
            Field<TextBox>(redirect.Input.GetConfigPanel(), "txtLocalPort").Text = "4567";
            Choose("cmbOctaveShift", "+2");
            // btnNewProfile shows a PromptForm and PerformClick doesn't return until it closes.
            // This Windows Forms timer ticks inside that dialog's message loop, fills in the name
            // and clicks OK. The timer stops first so it can't act on a later prompt.
            var timer = new System.Windows.Forms.Timer() { Interval = 50 };
            timer.Tick += delegate
            {
                PromptForm prompt = Application.OpenForms.OfType<PromptForm>().FirstOrDefault();
                if (prompt != null)
                {
                    timer.Stop();
                    Field<TextBox>(prompt, "txtName").Text = "stage";
                    Field<Button>(prompt, "btnOK").PerformClick();
                }
            };
            timer.Start();
            Click("btnNewProfile");
            Assert.Equal("stage", redirect.SelectedProfileName);

            // Switching to default is expected to restore its serial-port input and zero shift.
            // Switching back then shows stage kept UDP, +2 and local port 4567.
            Choose("cmbProfile", "default");
            Assert.Equal("Serial port", redirect.Input.ToString());
            Assert.Equal(0, redirect.OctaveShift);
            Choose("cmbProfile", "stage");
            Assert.Equal("UDP", redirect.Input.ToString());
            Assert.Equal(2, redirect.OctaveShift);
            Assert.Equal("4567", Field<TextBox>(redirect.Input.GetConfigPanel(), "txtLocalPort").Text);
            Choose("cmbOctaveShift", "-1");
            // The saved -1 is checked by switching away and back, so the value is reloaded from
            // storage rather than read from the combo box.
            Click("btnSave");
            Choose("cmbProfile", "default");
            Choose("cmbProfile", "stage");
            Assert.Equal(-1, redirect.OctaveShift);

            // A second MainForm reads the same registry root and is expected to select the last
            // chosen profile.
            using (var next = new MainForm())
            {
                Assert.Equal("stage", next.RedirectForm.SelectedProfileName);
            }

            // Delete must remove stage both from the combo box and from the stored profile names.
            Click("btnDelete");
            Assert.DoesNotContain("stage", Field<ComboBox>(redirect, "cmbProfile").Items.Cast<object>().Select(o => o.ToString()));
            Assert.DoesNotContain("stage", Profile.GetProfileNames());
        }

        [Fact]
        public void PluginDroppedIntoThePluginFolderJoinsBothPortLists()
        {
            // The test assembly itself serves as the plugin. The test expects it to contribute a
            // connector shown as Test connector.
            string plugin = Path.Combine(AppConfig.PluginBasePath, "TestPlugin.dll");
            string copy = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestPlugin.tmp");
            try
            {
                // Copied beside the folder and moved in whole, as in CommonTests.
                File.Copy(typeof(ProgramTests).Assembly.Location, copy, true);
                File.Move(copy, plugin);
                Pump(() => Field<ComboBox>(redirect, "cmbInput").Items.Cast<object>().Any(o => o.ToString() == "Test connector")
                    && Field<ComboBox>(redirect, "cmbOutput").Items.Cast<object>().Any(o => o.ToString() == "Test connector"));
                // Its connector has no config panel: choosing it leaves both boxes without one.
                Choose("cmbInput", "Test connector");
                Choose("cmbOutput", "Test connector");
                Assert.Single(Field<GroupBox>(redirect, "gbInput").Controls);
            }
            finally
            {
                // Deleted in finally so a later run doesn't find the plugin already in the folder.
                File.Delete(plugin);
            }
        }
    }
}
