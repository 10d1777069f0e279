/*
 * Kinds of channel message MidiMessage can encode; Unknown marks bytes that were not recognised.
 */
namespace Branetor.Midi
{
    public enum MidiEvents
    {
        Unknown = 0,
        NoteOn,
        NoteOff,
        ProgramChange,
        Aftertouch
    }
}
