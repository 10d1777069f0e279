/*
 * Contract for an object holding two connectors that it opens and closes together.
 */
namespace Branetor.Midi
{
    using Branetor.Common;

    public interface IFilter
    {
        IConnector Port1 { get; set; }
        IConnector Port2 { get; set; }
        bool Open();
        void Close();
    }
}
