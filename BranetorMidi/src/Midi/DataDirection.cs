/*
 * Lists whether a connector carries MIDI data in, out, or both ways.
 */
namespace Branetor.Midi
{
    public enum DataDirection
    {
        Input = 0x00,
        Output = 0x01,
        Both = 0x02
    }
}
