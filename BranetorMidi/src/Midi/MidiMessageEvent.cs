/*
 * Handler signature for events that pass a single MidiMessage.
 */
namespace Branetor.Midi {

  public delegate void MidiMessageEventHandler(object sender, MidiMessageEventArgs e);
}
