using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Branetor.Common;
using Branetor.Forms;
using Branetor.Midi;

namespace Branetor
{
    /// <summary>
    /// Sends MIDI messages as UDP datagrams to a remote host and port, and receives them on a local
    /// port.
    /// </summary>
    public class UdpConnector : IConnector
    {
        #region Properties

        private UdpForm form = null;
        private UdpClient client = null;
        private Thread reader = null;
        private int remotePort;
        bool isOpened = false;
        public string RemoteHost { get; set; }
        public string RemotePort { get; set; }
        public string LocalPort { get; set; }

        #endregion Properties

        #region Constructor

        public UdpConnector()
        {
            RemoteHost = "localhost";
            RemotePort = "9000";
            LocalPort = "9001";
            // Created here because the IsOpened setter writes to form.IsLocked.
            form = new UdpForm(this);
        }

        #endregion Constructor

        public override string ToString()
        {
            return "UDP";
        }

        /// <summary>
        /// Raises each datagram as a decoded message until the client is closed.
        /// </summary>
        private void ReadDatagrams(UdpClient udpClient)
        {
            IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                byte[] datagram;
                try
                {
                    datagram = udpClient.Receive(ref sender);
                }
                catch (Exception)
                {
                    break;
                }
                MidiMessage message = new MidiMessage();
                message.Decode(datagram);
                OnReceived(message);
            }
        }

        #region IConnector Members

        public bool IsOpened
        {
            get
            {
                return isOpened;
            }
            set
            {
                isOpened = value;
                form.IsLocked = value;
            }
        }

        public DataDirection Direction
        {
            get
            {
                return DataDirection.Both;
            }
        }

        /// <summary>
        /// Binds the local port. A port that is not a number, or one already taken, throws and the
        /// connector stays closed.
        /// </summary>
        public void Open()
        {
            Close();
            remotePort = int.Parse(RemotePort);
            client = new UdpClient(int.Parse(LocalPort));
            reader = new Thread(() => ReadDatagrams(client)) { IsBackground = true };
            reader.Start();
            IsOpened = true;
        }

        public void Close()
        {
            if (client != null)
            {
                client.Close();
                reader.Join();
                client = null;
            }
            IsOpened = false;
        }

        public void Send(IMessage message)
        {
            if (IsOpened && message != null)
            {
                byte[] bytes = message.Encode();
                client.Send(bytes, bytes.Length, RemoteHost, remotePort);
            }
        }

        public event EventHandler<EventArgs<IMessage>> Received;

        protected virtual void OnReceived(IMessage message)
        {
            if (Received != null)
            {
                Received(this, new EventArgs<IMessage>(message));
            }
        }

        public IConfigPanel GetConfigPanel()
        {
            return form;
        }

        #endregion
    }
}
