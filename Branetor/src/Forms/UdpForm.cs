/*
 * A settings panel for a UdpConnector's remote host, remote port and local port, all kept as text.
 * Built with a connector, it copies edits to the connector while it is closed, and IsLocked
 * disables the three boxes. SetProfile and GetProfile carry the values in a Profile under
 * UdpRemoteHost, UdpRemotePort and UdpLocalPort.
 */
using System.Windows.Forms;
using Branetor.Midi;

namespace Branetor.Forms
{
    public class UdpForm : UserControl, IConfigPanel
    {
        protected UdpConnector connector = null;
        private System.ComponentModel.IContainer components = null;
        private Label lblRemoteHost;
        private Label lblRemotePort;
        private Label lblLocalPort;
        private TextBox txtRemoteHost;
        private TextBox txtRemotePort;
        private TextBox txtLocalPort;

        public UdpForm()
        {
            InitializeComponent();
        }

        public UdpForm(UdpConnector connector)
            : this()
        {
            // The boxes are filled before the connector field is set, so the TextChanged events
            // raised here find it null and write nothing back.
            txtRemoteHost.Text = connector.RemoteHost;
            txtRemotePort.Text = connector.RemotePort;
            txtLocalPort.Text = connector.LocalPort;
            this.connector = connector;
        }

        /// <summary>
        /// Keeps host and ports fixed while the connector is open.
        /// </summary>
        public bool IsLocked
        {
            set
            {
                txtRemoteHost.Enabled = !value;
                txtRemotePort.Enabled = !value;
                txtLocalPort.Enabled = !value;
            }
        }

        private void txt_TextChanged(object sender, System.EventArgs e)
        {
            // One handler serves all three boxes and copies all three each time, so a closed
            // connector always matches the panel; the ports go over unparsed.
            if (connector != null && !connector.IsOpened)
            {
                connector.RemoteHost = txtRemoteHost.Text;
                connector.RemotePort = txtRemotePort.Text;
                connector.LocalPort = txtLocalPort.Text;
            }
        }

        #region IConfigPanel Members

        public void SetProfile(Profile profile)
        {
            if (profile != null)
            {
                // The ?? keeps a box's text when its key is missing, so a profile holding only
                // UdpRemoteHost changes just the host.
                txtRemoteHost.Text = profile["UdpRemoteHost"] ?? txtRemoteHost.Text;
                txtRemotePort.Text = profile["UdpRemotePort"] ?? txtRemotePort.Text;
                txtLocalPort.Text = profile["UdpLocalPort"] ?? txtLocalPort.Text;
            }
        }

        public Profile GetProfile()
        {
            Profile profile = new Profile();
            profile["UdpRemoteHost"] = txtRemoteHost.Text;
            profile["UdpRemotePort"] = txtRemotePort.Text;
            profile["UdpLocalPort"] = txtLocalPort.Text;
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
            this.lblRemoteHost = new Label();
            this.lblRemotePort = new Label();
            this.lblLocalPort = new Label();
            this.txtRemoteHost = new TextBox();
            this.txtRemotePort = new TextBox();
            this.txtLocalPort = new TextBox();
            this.SuspendLayout();
            // 
            // lblRemoteHost
            // 
            this.lblRemoteHost.AutoSize = true;
            this.lblRemoteHost.Location = new System.Drawing.Point(0, 3);
            this.lblRemoteHost.Name = "lblRemoteHost";
            this.lblRemoteHost.Text = "Remote host:";
            // 
            // txtRemoteHost
            // 
            this.txtRemoteHost.Location = new System.Drawing.Point(3, 19);
            this.txtRemoteHost.Name = "txtRemoteHost";
            this.txtRemoteHost.Size = new System.Drawing.Size(164, 20);
            this.txtRemoteHost.TabIndex = 14;
            this.txtRemoteHost.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // lblRemotePort
            // 
            this.lblRemotePort.AutoSize = true;
            this.lblRemotePort.Location = new System.Drawing.Point(0, 45);
            this.lblRemotePort.Name = "lblRemotePort";
            this.lblRemotePort.Text = "Remote port:";
            // 
            // txtRemotePort
            // 
            this.txtRemotePort.Location = new System.Drawing.Point(3, 61);
            this.txtRemotePort.Name = "txtRemotePort";
            this.txtRemotePort.Size = new System.Drawing.Size(164, 20);
            this.txtRemotePort.TabIndex = 15;
            this.txtRemotePort.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // lblLocalPort
            // 
            this.lblLocalPort.AutoSize = true;
            this.lblLocalPort.Location = new System.Drawing.Point(0, 87);
            this.lblLocalPort.Name = "lblLocalPort";
            this.lblLocalPort.Text = "Local port:";
            // 
            // txtLocalPort
            // 
            this.txtLocalPort.Location = new System.Drawing.Point(3, 103);
            this.txtLocalPort.Name = "txtLocalPort";
            this.txtLocalPort.Size = new System.Drawing.Size(164, 20);
            this.txtLocalPort.TabIndex = 16;
            this.txtLocalPort.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // UdpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblRemoteHost);
            this.Controls.Add(this.txtRemoteHost);
            this.Controls.Add(this.lblRemotePort);
            this.Controls.Add(this.txtRemotePort);
            this.Controls.Add(this.lblLocalPort);
            this.Controls.Add(this.txtLocalPort);
            this.Name = "UdpForm";
            this.Size = new System.Drawing.Size(170, 130);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
