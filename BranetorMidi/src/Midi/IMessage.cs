/*
 * Contract for messages that convert to and from raw byte arrays.
 */
namespace Branetor.Midi
{
    public interface IMessage
    {
        byte[] Encode();
        void Decode(byte[] bytes);
    }
}
