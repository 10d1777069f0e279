/*
 * Provides General MIDI name tables and builds raw channel voice messages as byte arrays. The two
 * list getters rebuild their lists on each call, and the positions in them carry meaning: an
 * Instruments index is a program number, and an offset Families index names its block of eight
 * programs. The four message builders each OR a fixed status nibble with the channel and then
 * append the data byte. None of them keeps state, so they can be called in any order.
 */
namespace Branetor.Midi
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Static tables of the General MIDI instrument families and sounds, plus helpers that build
    /// raw channel messages.
    /// </summary>
    public class MidiInfo
    {
        /// <summary>
        /// A new list is built on every access, so callers may change it freely. The first entry is
        /// a catch-all choice, followed by the 16 families in program order.
        /// </summary>
        public static List<string> Families
        {
            // The catch-all entry at index 0 shifts every family up by one, so family index k
            // covers programs (k - 1) * 8 through (k - 1) * 8 + 7. For example, Guitar sits at
            // index 4 and covers programs 24 to 31, which begin with the nylon acoustic guitar.
            get
            {
                List<string> result = new List<string>();
                // A selector that shows this list must subtract one from its chosen index before
                // mapping to programs, and must treat index 0 as no filter.
                result.Add("(all available)");
                result.Add("Piano");
                result.Add("Chromatic Percussion");
                result.Add("Organ");
                result.Add("Guitar");
                result.Add("Bass");
                result.Add("Strings");
                result.Add("Ensemble");
                result.Add("Brass");
                result.Add("Reed");
                result.Add("Pipe");
                result.Add("Synth Lead");
                result.Add("Synth Pad");
                result.Add("Synth Effects");
                result.Add("Ethnic");
                result.Add("Percussive");
                result.Add("Sound Effects");                
                return result;
            }
        }

        /// <summary>
        /// The 128 General MIDI sounds in program order, eight per family, so list index i is
        /// program number i and index / 8 + 1 is the matching Families entry.
        /// </summary>
        public static List<string> Instruments
        {
            // A new 128-entry list is allocated on every read, so a loop that looks up many names
            // should read the property once and reuse the list. For example, index 40 is Violin,
            // and 40 / 8 + 1 = 6 picks Strings in Families.
            get
            {
                List<string> result = new List<string>();
                // Only the order of these calls defines the program numbers. Inserting, removing
                // or reordering an entry would shift every later program and break the
                // eight-per-family grouping.
                result.Add("Acoustic Grand Piano");
                result.Add("Bright Acoustic Piano");
                result.Add("Electric Grand Piano");
                result.Add("Honky-tonk Piano");
                result.Add("Electric Piano 1");
                result.Add("Electric Piano 2");
                result.Add("Harpsichord");
                result.Add("Clavi");
                result.Add("Celesta");
                result.Add("Glockenspiel");
                result.Add("Music Box");
                result.Add("Vibraphone");
                result.Add("Marimba");
                result.Add("Xylophone");
                result.Add("Tubular Bells");
                result.Add("Dulcimer");
                result.Add("Drawbar Organ");
                result.Add("Percussive Organ");
                result.Add("Rock Organ");
                result.Add("Church Organ");
                result.Add("Reed Organ");
                result.Add("Accordion");
                result.Add("Harmonica");
                result.Add("Tango Accordion");
                result.Add("Acoustic Guitar (nylon)");
                result.Add("Acoustic Guitar (steel)");
                result.Add("Electric Guitar (jazz)");
                result.Add("Electric Guitar (clean)");
                result.Add("Electric Guitar (muted)");
                result.Add("Overdriven Guitar");
                result.Add("Distortion Guitar");
                result.Add("Guitar harmonics");
                result.Add("Acoustic Bass");
                result.Add("Electric Bass (finger)");
                result.Add("Electric Bass (pick)");
                result.Add("Fretless Bass");
                result.Add("Slap Bass 1");
                result.Add("Slap Bass 2");
                result.Add("Synth Bass 1");
                result.Add("Synth Bass 2");
                result.Add("Violin");
                result.Add("Viola");
                result.Add("Cello");
                result.Add("Contrabass");
                result.Add("Tremolo Strings");
                result.Add("Pizzicato Strings");
                result.Add("Orchestral Harp");
                result.Add("Timpani");
                result.Add("String Ensemble 1");
                result.Add("String Ensemble 2");
                result.Add("SynthStrings 1");
                result.Add("SynthStrings 2");
                result.Add("Choir Aahs");
                result.Add("Voice Oohs");
                result.Add("Synth Voice");
                result.Add("Orchestra Hit");
                result.Add("Trumpet");
                result.Add("Trombone");
                result.Add("Tuba");
                result.Add("Muted Trumpet");
                result.Add("French Horn");
                result.Add("Brass Section");
                result.Add("SynthBrass 1");
                result.Add("SynthBrass 2");
                result.Add("Soprano Sax");
                result.Add("Alto Sax");
                result.Add("Tenor Sax");
                result.Add("Baritone Sax");
                result.Add("Oboe");
                result.Add("English Horn");
                result.Add("Bassoon");
                result.Add("Clarinet");
                result.Add("Piccolo");
                result.Add("Flute");
                result.Add("Recorder");
                result.Add("Pan Flute");
                result.Add("Blown Bottle");
                result.Add("Shakuhachi");
                result.Add("Whistle");
                result.Add("Ocarina");
                result.Add("Lead 1 (square)");
                result.Add("Lead 2 (sawtooth)");
                result.Add("Lead 3 (calliope)");
                result.Add("Lead 4 (chiff)");
                result.Add("Lead 5 (charang)");
                result.Add("Lead 6 (voice)");
                result.Add("Lead 7 (fifths)");
                result.Add("Lead 8 (bass + lead)");
                result.Add("Pad 1 (new age)");
                result.Add("Pad 2 (warm)");
                result.Add("Pad 3 (polysynth)");
                result.Add("Pad 4 (choir)");
                result.Add("Pad 5 (bowed)");
                result.Add("Pad 6 (metallic)");
                result.Add("Pad 7 (halo)");
                result.Add("Pad 8 (sweep)");
                result.Add("FX 1 (rain)");
                result.Add("FX 2 (soundtrack)");
                result.Add("FX 3 (crystal)");
                result.Add("FX 4 (atmosphere)");
                result.Add("FX 5 (brightness)");
                result.Add("FX 6 (goblins)");
                result.Add("FX 7 (echoes)");
                result.Add("FX 8 (sci-fi)");
                result.Add("Sitar");
                result.Add("Banjo");
                result.Add("Shamisen");
                result.Add("Koto");
                result.Add("Kalimba");
                result.Add("Bag pipe");
                result.Add("Fiddle");
                result.Add("Shanai");
                result.Add("Tinkle Bell");
                result.Add("Agogo");
                result.Add("Steel Drums");
                result.Add("Woodblock");
                result.Add("Taiko Drum");
                result.Add("Melodic Tom");
                result.Add("Synth Drum");
                result.Add("Reverse Cymbal");
                result.Add("Guitar Fret Noise");
                result.Add("Breath Noise");
                result.Add("Seashore");
                result.Add("Bird Tweet");
                result.Add("Telephone Ring");
                result.Add("Helicopter");
                result.Add("Applause");
                result.Add("Gunshot");
                // Exactly 128 names keep every index within 0 to 127, the range a single MIDI data
                // byte can carry for ProgramChange.
                return result;
            }
        }

        /// <summary>
        /// Channel is ORed into the low nibble of the status byte and must be 0 to 15; a larger
        /// value changes the status kind. The velocity is always the fixed 0x40, the middle of the
        /// 0 to 127 range.
        /// </summary>
        public static byte[] NoteOff(byte channel, byte data)
        {
            // The OR is done on int and then cast to byte, so an out-of-range channel does not
            // overflow but changes the status instead. For example, channel 16 (0x10) gives 0x80 |
            // 0x10 = 0x90, which is a note-on status.
            byte first = (byte)(0x80 | channel);
            // The byte order is status, note number, release velocity. The note is not masked, so
            // it must stay within 0 to 127; a value with the high bit set would be read as a new
            // status byte.
            byte[] bytes = { first, data, 0x40 };
            return bytes;
        }

        /// <summary>
        /// Example: channel 3 gives status 0x93, so note 60 encodes as 0x93, 60, 0x40.
        /// </summary>
        public static byte[] NoteOn(byte channel, byte data)
        {
            // A note-on with velocity zero is treated by receivers as a note-off, but the velocity
            // here is always 0x40, so every message built here starts a sounding note.
            byte first = (byte)(0x90 | channel);
            // This call should be paired with NoteOff using the same channel and note, because a
            // receiver stops a sounding note only by matching both values.
            byte[] bytes = { first, data, 0x40 };
            return bytes;
        }

        /// <summary>
        /// Program change carries one data byte only, so the result is two bytes long.
        /// </summary>
        public static byte[] ProgramChange(byte channel, byte data)
        {
            // The data byte is the program number, so an Instruments index can be passed directly.
            // For example, channel 0 with data 40 gives 0xC0, 40, which selects Violin.
            byte first = (byte)(0xC0 | channel);
            // Unlike the other builders, this one appends no trailing 0x40, because a program
            // change has a single data byte.
            byte[] bytes = { first, data };
            return bytes;
        }

        /// <summary>
        /// Key pressure takes three bytes: the note, then the fixed pressure 0x40, as for the
        /// note messages.
        /// </summary>
        public static byte[] Aftertouch(byte channel, byte data)
        {
            // Status 0xA0 is polyphonic key pressure, which applies to one note rather than to the
            // whole channel. For example, channel 9 with note 38 gives 0xA9, 38, 0x40.
            byte first = (byte)(0xA0 | channel);
            // The pressure is always the fixed 0x40, so repeated calls for the same note send
            // identical messages and cannot express changing pressure.
            byte[] bytes = { first, data, 0x40 };
            return bytes;
        }
    }
}
