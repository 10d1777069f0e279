/*
 * Exercises the shared services against real storage: profiles saved, loaded, listed and deleted
 * per panel, the aftertouch helper run through the MIDI decoder, config reads, the log file, and
 * plug-in discovery from a watched folder. TestConnector is the plug-in the last test finds, by
 * copying this very assembly into that folder.
 */
using System;
using System.IO;
using System.Threading;
using Branetor.Common;
using Branetor.Midi;
using Xunit;

namespace Branetor.Tests
{
    public class CommonTests
    {
        public CommonTests()
        {
            // RegistryRootPath is static, so setting it here points every test in this class, and
            // any later code in the process, at this separate key.
            Config.RegistryRootPath = "Software\\BranetorTests";
        }

        [Fact]
        public void ProfileSavesLoadsListsAndDeletesOnePanelsKeys()
        {
            Profile saved = new Profile();
            saved["WinMidiPort"] = "1";
            saved["WinMidiInstrument"] = "5";
            // Two panels, L and R, are saved under one profile name; loading L must bring back
            // only L's keys, which the null check on R's UdpRemotePort confirms.
            saved.Save("roundtrip", "L");
            new Profile() { ["UdpRemotePort"] = "9" }.Save("roundtrip", "R");

            Profile loaded = new Profile();
            loaded.Load("roundtrip", "L");

            Assert.Equal("1", loaded["WinMidiPort"]);
            Assert.Equal("5", loaded["WinMidiInstrument"]);
            Assert.Null(loaded["UdpRemotePort"]);
            Assert.Contains("roundtrip", Profile.GetProfileNames());

            Assert.True(Profile.Delete("roundtrip"));
            Assert.DoesNotContain("roundtrip", Profile.GetProfileNames());
            // Reloading into the same object after deletion must clear the 1 loaded earlier, so
            // Load replaces the old contents instead of merging into them.
            loaded.Load("roundtrip", "L");
            Assert.Null(loaded["WinMidiPort"]);
        }

        [Fact]
        public void MidiInfoAftertouchDecodesAsAftertouch()
        {
            var message = new MidiMessage();
            message.Decode(MidiInfo.Aftertouch(3, 60));
            Assert.Equal(MidiEvents.Aftertouch, message.Event);
            Assert.Equal(3, message.Channel);
            Assert.Equal(60, message.Note);
        }

        [Fact]
        public void ConfigGetLeavesTheValueWhenMissing()
        {
            string value = "kept";
            Config.Get("Missing\\Nothing", ref value);
            Assert.Equal("kept", value);

            AppConfig.DefaultProfileName = "Stage";
            Assert.Equal("Stage", AppConfig.DefaultProfileName);
        }

        [Fact]
        public void LoggerWritesTheExceptionWithItsInnerOne()
        {
            Logger.Log(new Exception("outer failure", new InvalidOperationException("inner cause")), LogLevels.Fatal);
            // A null exception must be logged without throwing, since any exception here fails the
            // test.
            Logger.Log(null, LogLevels.Fatal);

            string log = File.ReadAllText(Logger.LogPath);
            Assert.Contains("Fatal", log);
            Assert.Contains("outer failure", log);
            // This is the form Exception.ToString gives an inner exception, so the log must hold
            // the full text and not just the outer message.
            Assert.Contains("System.InvalidOperationException: inner cause", log);
        }

        [Fact]
        public void PluginManagerFindsAConnectorDroppedIntoItsFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "branetor-plugins-" + Guid.NewGuid());
            // The folder is never created in this test, so the later moves into it depend on
            // LoadPluginsAsync or AutoLoad having created it.
            var manager = new PluginManager<IConnector>() { PluginBasePath = folder, Logger = new Logger() };
            var found = new ManualResetEventSlim();
            manager.PluginFound += (s, e) => { if (e.Result.CreateInstance().ToString() == "Test connector") found.Set(); };
            manager.LoadPluginsAsync();
            manager.AutoLoad = true;
            // Each file is written beside the folder and moved in whole: within this process Mono
            // would refuse the writer if the watcher opened the new file first.
            string dropped = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tmp");
            File.WriteAllText(dropped, "not an assembly");
            // A file that is not an assembly is dropped first; discovery must get past it for
            // plugin.dll to be reported.
            File.Move(dropped, Path.Combine(folder, "broken.dll"));

            File.Copy(typeof(CommonTests).Assembly.Location, dropped);
            File.Move(dropped, Path.Combine(folder, "plugin.dll"));

            Assert.True(found.Wait(TimeSpan.FromSeconds(20)));
            manager.AutoLoad = false;
        }
    }

    /// <summary>
    /// The plug-in a test drops into a plug-in folder.
    /// </summary>
    public class TestConnector : IConnector
    {
        public bool IsOpened { get; private set; }
        public DataDirection Direction { get { return DataDirection.Both; } }
        public void Open() { }
        public void Close() { }
        public void Send(IMessage message) { }
        public event EventHandler<EventArgs<IMessage>> Received { add { } remove { } }
        public IConfigPanel GetConfigPanel() { return null; }
        public override string ToString() { return "Test connector"; }
    }
}
