/*
 * Bridges two connectors: each message received on one port is forwarded to the other, and any
 * MidiMessage is first shifted by OctaveShift octaves. The Port setters move the Received
 * subscription from the old connector to the new one and close the old one, so a port only feeds
 * the filter while it is assigned. Open closes both ports and then opens Port1 before Port2, while
 * Close tries both regardless of errors.
 */
namespace Branetor.Midi
{
    using System;

    using Branetor.Common;

    public class MidiFilter : IFilter
    {
        private IConnector port1;
        private IConnector port2;

        public MidiFilter() { }

        public MidiFilter(IConnector port1, IConnector port2)
            : this()
        {
            Port1 = port1;
            Port2 = port2;
        }

        /// <summary>
        /// Number of octaves added to each note passing through, in either direction; 0 leaves
        /// notes unchanged.
        /// </summary>
        public int OctaveShift { get; set; }

        protected void Port1_Received(object sender, EventArgs<IMessage> e)
        {
            if (Port2 != null)
            {
                // The note is changed on the received object itself before it is sent. The shift
                // is cast to byte and added with byte wraparound, so OctaveShift = -1 gives 244,
                // and note 60 becomes (60 + 244) mod 256 = 48.
                if (e.Result is MidiMessage)
                {
                    (e.Result as MidiMessage).Note += (byte)(this.OctaveShift * 12);
                }

                Port2.Send(e.Result);
            }
        }

        protected void Port2_Received(object sender, EventArgs<IMessage> e)
        {
            if (Port1 != null)
            {
                // Same in-place shift as Port1_Received, applied to traffic going back to Port1.
                if (e.Result is MidiMessage)
                {
                    (e.Result as MidiMessage).Note += (byte)(this.OctaveShift * 12);
                }

                Port1.Send(e.Result);
            }
        }

        public IConnector Port1
        {
            get
            {
                return port1;
            }
            set
            {
                // Reassigning the same connector does nothing, so it is not closed and its handler
                // is not added twice.
                if (port1 != value)
                {
                    if (port1 != null)
                    {
                        port1.Received -= Port1_Received;
                        port1.Close();
                    }

                    port1 = value;

                    if (port1 != null)
                    {
                        port1.Received += Port1_Received;
                    }
                }
            }
        }

        public IConnector Port2
        {
            get
            {
                return port2;
            }
            set
            {
                if (port2 != value)
                {
                    if (port2 != null)
                    {
                        port2.Received -= Port2_Received;
                        port2.Close();
                    }

                    port2 = value;

                    if (port2 != null)
                    {
                        port2.Received += Port2_Received;
                    }
                }
            }
        }

        public bool Open()
        {
            bool result = false;

            // Starting from a closed state lets Open be called again on a filter that is already
            // open.
            Close();

            // If either port is missing, nothing is opened and false is returned.
            if (Port1 != null && Port2 != null)
            {
                try
                {
                    Port1.Open();
                }
                catch (Exception ex)
                {
                    // Closing both ports before rethrowing leaves no port half open, and the
                    // message is prefixed with the name of the port that failed.
                    Close();
                    throw new Exception("Port1: " + ex.Message, ex);
                }

                try
                {                        
                    Port2.Open();
                }
                catch (Exception ex)
                {
                    Close();
                    throw new Exception("Port2: " + ex.Message, ex);
                }

                result = true;
            }

            return result;
        }

        public void Close()
        {
            try
            {
                if (Port1 != null) Port1.Close();
            }
            catch { }

            try
            {
                if (Port2 != null) Port2.Close();
            }
            catch { }
        }
    }
}
