/*
 * Contract for a MIDI port: it opens and closes, sends messages, raises Received for incoming ones
 * and supplies its own settings panel.
 */
namespace Branetor.Midi
{
    using System;

    using Branetor.Common;

    public interface IConnector
    {
        bool IsOpened { get; }
        DataDirection Direction { get; }
        void Open();
        void Close();
        void Send(IMessage message);

        event EventHandler<EventArgs<IMessage>> Received;

        IConfigPanel GetConfigPanel();
    }
}
