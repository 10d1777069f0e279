/*
 * Checks the DirectMidi wrapper three ways: its unit conversions, a path from port through DLS
 * collection and instrument to a note-on, and the performance, segment and 3D calls returning
 * zero. Each path first creates a CDirectMusic and initializes it. The port or performance is then
 * built from that object.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DirectMidi;
using Xunit;

namespace Branetor.Tests
{
    public class DirectMidiTests
    {
        [Fact]
        public void UtilConversionsComputeTheirUnits()
        {
            // Expected values are whole units scaled by 65536. A ratio of 10 to 1 gives 200 units.
            Assert.Equal(200 * 65536, Util.GainCents(10, 1));
            Assert.Equal(int.MinValue, Util.GainCents(0, 1));
            Assert.Equal(6900 * 65536, Util.PitchCents(440));
            Assert.Equal(1200 * 65536, Util.TimeCents(2.0));
            Assert.Equal(int.MinValue, Util.TimeCents(0));
            Assert.Equal(500 * 65536, Util.PercentUnits(50));
        }

        [Fact]
        public void PortCollectionAndInstrumentRoundPlaysANote()
        {
            var music = new CDirectMusic();
            music.Initialize();
            var port = new COutputPort();
            port.Initialize(music);
            INFOPORT info = null;
            // Port 1 is expected to exist and return 0. Port 2 is expected to return 1, meaning
            // past the last port, and each call fills its own INFOPORT object.
            Assert.Equal(0u, port.GetPortInfo(1, ref info));
            INFOPORT past = null;
            Assert.Equal(1u, port.GetPortInfo(2, ref past));
            Assert.NotSame(info, past);
            // Only the available and soft-synth bits are compared, so other flags the port reports
            // don't affect the test.
            Assert.Equal(DMUS_PC.AVAILABLE | DMUS_PC.SOFTSYNTH, info.dwFlags & (DMUS_PC.AVAILABLE | DMUS_PC.SOFTSYNTH));
            // The SET flags choose which of the passed parameters apply: bus, channels and a 44100
            // sample rate.
            port.SetPortParams(0, 0, 1, SET.BUS | SET.CHANNELS | SET.SAMPLERATE, 44100);
            port.ActivatePort(info);

            var loader = new CDLSLoader();
            loader.Initialize();
            CCollection collection = null;
            // A null path is expected to yield a built-in collection whose first instrument is
            // Acoustic Grand Piano.
            loader.LoadDLS(null, ref collection);
            INSTRUMENTINFO first = null, second = null, end = null;
            Assert.Equal(0u, collection.EnumInstrument(0, ref first));
            Assert.Equal(0u, collection.EnumInstrument(1, ref second));
            // Index 100 is expected to lie past the end and return nonzero.
            Assert.NotEqual(0u, collection.EnumInstrument(100, ref end));
            Assert.Equal("Acoustic Grand Piano", first.szInstName);

            CInstrument instrument = null;
            collection.GetInstrument(ref instrument, second);
            instrument.SetPatch(0);
            instrument.SetNoteRange(0, 127);
            port.DownloadInstrument(instrument);
            Assert.Equal(second.szInstName, instrument.m_strInstName);

            var output = new StringWriter();
            TextWriter console = Console.Out;
            // The note-on is traced to Console.Out, so output is captured here. It is restored in
            // finally even if the send throws.
            Console.SetOut(output);
            try
            {
                port.SendMidiMsg(COutputPort.EncodeMidiMsg(MidiMessage.NoteOn, 0, 60, 100), 0);
            }
            finally
            {
                Console.SetOut(console);
            }
            // 90 is note-on on channel 0, 3C is note 60 and 64 is velocity 100. The trace names
            // the instrument that was downloaded.
            Assert.Contains("90 3C 64 channel 0 on " + second.szInstName, output.ToString());

            // The test assembly is not a DLS file, so loading it is expected to throw.
            Assert.Throws<CDMusicException>(() => loader.LoadDLS(typeof(DirectMidiTests).Assembly.Location, ref collection));
            port.UnloadInstrument(instrument);
            port.ReleasePort();
        }

        [Fact]
        public void PerformanceSegmentAnd3DCallsReachTheSynthesizer()
        {
            var music = new CDirectMusic();
            // The cast picks the Control overload while passing null.
            music.Initialize((Control)null);
            var performance = new CAPathPerformance();
            Assert.Equal(0, performance.Initialize(music, null, (Control)null));
            var segment = new C3DSegment();
            Assert.Equal(0, segment.Initialize(performance));
            Assert.Equal(0, segment.SetBufferPosition(1, 2, 3));
            Assert.Equal(0, segment.SetListenerVelocity(0, 0, 1));
            Assert.Equal(0, performance.PlaySegment(segment));
            Assert.Equal(0, performance.Stop(segment));
            var loader = new CDLSLoader();
            loader.Initialize();
            Assert.Equal(0, loader.LoadSegment("song.mid", out CSegment song));
            Assert.Equal(0, new C3DBuffer().SetMinDistance(1f));
            Assert.Equal(0, new C3DListener().SetDopplerFactor(2f));
            // These objects are only constructed and disposed, which checks they need no setup
            // first.
            new CMasterClock().Dispose();
            new CSampleInstrument().Dispose();
            Assert.Equal(0, new CInputPort().ReleasePort());
            segment.Dispose();
            performance.Dispose();
        }
    }
}
