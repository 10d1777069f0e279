/*
 * A settings panel for a SerialPortConnector's port name and baud rate. Built with a connector, it
 * shows the connector's values and writes each edit straight back while the port is closed, and
 * IsLocked disables both boxes. SetProfile and GetProfile move the same two values to and from a
 * Profile as strings under SerialPortName and SerialBaudRate.
 */
using System.IO.Ports;
using System.Windows.Forms;
using Branetor.Midi;

namespace Branetor.Forms
{
    public class SerialPortForm : UserControl, IConfigPanel
    {
        /// <summary>
        /// Stays null with the parameterless constructor, and then edits change only the boxes and
        /// the profile.
        /// </summary>
        protected SerialPortConnector connector = null;
        private System.ComponentModel.IContainer components = null;
        private Label lblPort;
        private Label lblBaudRate;
        private ComboBox cmbPort;
        private ComboBox cmbBaudRate;

        /// <summary>
        /// The port list holds the names the system reports; a device path can be typed in too.
        /// </summary>
        public SerialPortForm()
        {
            InitializeComponent();
            // The names are read once here, so a port that appears later is missing from the list
            // until a new panel is created.
            cmbPort.Items.AddRange(SerialPort.GetPortNames());
        }

        public SerialPortForm(SerialPortConnector connector)
            : this()
        {
            this.connector = connector;
            // The connector is assigned first, so these assignments fire the TextChanged handlers,
            // which write the same values back to a closed connector.
            cmbPort.Text = connector.PortName;
            cmbBaudRate.Text = connector.BaudRate.ToString();
        }

        /// <summary>
        /// Keeps the port and baud rate fixed while the connector has the port open.
        /// </summary>
        public bool IsLocked
        {
            set
            {
                cmbPort.Enabled = !value;
                cmbBaudRate.Enabled = !value;
            }
        }

        private void cmbPort_TextChanged(object sender, System.EventArgs e)
        {
            if (connector != null && !connector.IsOpened)
            {
                connector.PortName = cmbPort.Text;
            }
        }

        private void cmbBaudRate_TextChanged(object sender, System.EventArgs e)
        {
            int baudRate;
            // Text that is not an integer, such as "96k" or an empty box, leaves the connector's
            // rate as it was.
            if (connector != null && !connector.IsOpened && int.TryParse(cmbBaudRate.Text, out baudRate))
            {
                connector.BaudRate = baudRate;
            }
        }

        #region IConfigPanel Members

        public void SetProfile(Profile profile)
        {
            if (profile != null)
            {
                // A missing key keeps the current text; a present one fires TextChanged and so
                // also reaches a closed connector.
                if (profile["SerialPortName"] != null)
                {
                    cmbPort.Text = profile["SerialPortName"];
                }
                if (profile["SerialBaudRate"] != null)
                {
                    cmbBaudRate.Text = profile["SerialBaudRate"];
                }
            }
        }

        public Profile GetProfile()
        {
            Profile profile = new Profile();
            profile["SerialPortName"] = cmbPort.Text;
            profile["SerialBaudRate"] = cmbBaudRate.Text;
            return profile;
        }

        public UserControl GetUserControl()
        {
            return this;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblPort = new Label();
            this.lblBaudRate = new Label();
            this.cmbPort = new ComboBox();
            this.cmbBaudRate = new ComboBox();
            this.SuspendLayout();
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(0, 3);
            this.lblPort.Name = "lblPort";
            this.lblPort.Text = "Port:";
            // 
            // cmbPort
            // 
            this.cmbPort.FormattingEnabled = true;
            this.cmbPort.Location = new System.Drawing.Point(3, 19);
            this.cmbPort.Name = "cmbPort";
            this.cmbPort.Size = new System.Drawing.Size(164, 21);
            this.cmbPort.TabIndex = 14;
            this.cmbPort.TextChanged += new System.EventHandler(this.cmbPort_TextChanged);
            // 
            // lblBaudRate
            // 
            this.lblBaudRate.AutoSize = true;
            this.lblBaudRate.Location = new System.Drawing.Point(0, 45);
            this.lblBaudRate.Name = "lblBaudRate";
            this.lblBaudRate.Text = "Baud rate:";
            // 
            // cmbBaudRate
            // 
            this.cmbBaudRate.FormattingEnabled = true;
            this.cmbBaudRate.Items.AddRange(new object[] { "9600", "19200", "31250", "38400", "57600", "115200" });
            this.cmbBaudRate.Location = new System.Drawing.Point(3, 61);
            this.cmbBaudRate.Name = "cmbBaudRate";
            this.cmbBaudRate.Size = new System.Drawing.Size(164, 21);
            this.cmbBaudRate.TabIndex = 15;
            this.cmbBaudRate.TextChanged += new System.EventHandler(this.cmbBaudRate_TextChanged);
            // 
            // SerialPortForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.cmbPort);
            this.Controls.Add(this.lblBaudRate);
            this.Controls.Add(this.cmbBaudRate);
            this.Name = "SerialPortForm";
            this.Size = new System.Drawing.Size(170, 88);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
