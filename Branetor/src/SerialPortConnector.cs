/*
 * Connects to a serial port and exchanges MIDI messages over it. Open closes any earlier port,
 * opens a new one with a 100 ms read timeout and starts a background worker running ReadPort. The
 * worker groups incoming bytes into three-byte messages and raises Received on that worker thread.
 * Close closes the port, which ends the worker's loop, and then joins it. IsOpened mirrors the
 * state onto the config form's lock.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using Branetor.Common;
using Branetor.Forms;
using Branetor.Midi;

namespace Branetor
{
    /// <summary>
    /// Connects the host to a serial port that carries 3-byte MIDI messages.
    /// </summary>
    public class SerialPortConnector : IConnector
    {
        #region Properties

        private SerialPortForm form = null;
        private SerialPort port = null;
        private Thread reader = null;
        bool isOpened = false;
        public string PortName { get; set; }
        public int BaudRate { get; set; }

        #endregion Properties

        #region Constructor

        public SerialPortConnector()
        {
            PortName = "COM1";
            BaudRate = 38400;
            // Created here because the IsOpened setter writes to form.IsLocked.
            form = new SerialPortForm(this);
        }

        #endregion Constructor

        public override string ToString()
        {
            return "Serial port";
        }

        /// <summary>
        /// Reads the port on a worker until it is closed. A status byte starts a message, and each
        /// three bytes from it are raised as one decoded message; data bytes with no status before
        /// them are dropped.
        /// </summary>
        private void ReadPort(SerialPort serialPort)
        {
            List<byte> bytes = new List<byte>();
            byte[] buffer = new byte[64];
            while (serialPort.IsOpen)
            {
                int count;
                try
                {
                    // A 100 ms timeout throws TimeoutException, so the loop rechecks IsOpen
                    // regularly and notices Close.
                    count = serialPort.Read(buffer, 0, buffer.Length);
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception)
                {
                    // Any other failure, such as the port being closed during a read, ends the
                    // worker.
                    break;
                }
                for (int i = 0; i < count; i++)
                {
                    // Example: 0x90 0x3C 0x64 is collected as one message; a lone 0x3C with no
                    // status before it is dropped; a new status byte arriving mid-message discards
                    // the partial bytes.
                    if ((buffer[i] & 0x80) != 0)
                    {
                        bytes.Clear();
                    }
                    if ((buffer[i] & 0x80) != 0 || bytes.Count > 0)
                    {
                        bytes.Add(buffer[i]);
                    }
                    if (bytes.Count == 3)
                    {
                        MidiMessage message = new MidiMessage();
                        message.Decode(bytes.ToArray());
                        bytes.Clear();
                        OnReceived(message);
                    }
                }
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
        /// Opening a port that does not exist throws, and the connector stays closed.
        /// </summary>
        public void Open()
        {
            // Releases a previously opened port and stops its reader before reopening.
            Close();
            port = new SerialPort(PortName, BaudRate) { ReadTimeout = 100 };
            port.Open();
            // IsBackground keeps a still-running reader from holding the process open.
            reader = new Thread(() => ReadPort(port)) { IsBackground = true };
            reader.Start();
            // This is reached only when port.Open succeeded, and the earlier Close already left
            // the flag false.
            IsOpened = true;
        }

        public void Close()
        {
            if (port != null)
            {
                port.Close();
                // Join returns only after the worker has left its loop, so no Received event is
                // raised after Close returns.
                reader.Join();
                port = null;
            }
            IsOpened = false;
        }

        public void Send(IMessage message)
        {
            // While closed, messages are dropped silently.
            if (IsOpened && message != null)
            {
                byte[] bytes = message.Encode();
                port.Write(bytes, 0, bytes.Length);
            }
        }

        public event EventHandler<EventArgs<IMessage>> Received;

        protected virtual void OnReceived(IMessage message)
        {
            if (Received != null)
            {
                // Handlers run on the reader thread, not on the UI thread.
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
