/*
 * A Windows Forms panel that lists the system's MIDI output devices and a set of instruments, and
 * forwards the user's choices to an optional connector. Construction fills both lists and selects
 * the first port. Changes to the port selection reach the connector only while it is closed, and
 * instrument selections are sent as program changes. SetProfile and GetProfile store the panel's
 * state as strings under the keys "WinMidiPort" and "WinMidiInstrument".
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Branetor.Midi;

namespace Branetor.Forms
{
    public class WindowsMidiForm : UserControl, IConfigPanel
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, so both selection handlers check
        /// it before use.
        /// </summary>
        protected SanfordMidiConnector connector = null;
        private System.ComponentModel.IContainer components = null;
        private Label label4;
        private Label lblInstruments;
        private ListBox lstInstruments;
        private ComboBox cmbMidiPort;

        public WindowsMidiForm()
        {
            InitializeComponent();
            LoadMidiPorts();
            LoadInstruments();
        }

        /// <summary>
        /// this() runs first, so selecting the first port in LoadMidiPorts fires the change handler
        /// while connector is still null, and the connector keeps its own MidiPort until the
        /// selection changes again.
        /// </summary>
        public WindowsMidiForm(SanfordMidiConnector connector)
            : this()
        {
            this.connector = connector;
        }

        /// <summary>
        /// Set a value indicating the ability to change the MIDI port setting.
        /// </summary>
        public bool IsLocked
        {
            set
            {
                cmbMidiPort.Enabled = !value;
            }
        }

        /// <summary>
        /// Adds one entry for each output device id from 0 up to the device count, so a combo
        /// item's DeviceId is the id the connector opens.
        /// </summary>
        protected void LoadMidiPorts()
        {
            cmbMidiPort.Items.Clear();
            
            Interop.MidiOutCaps device = new Interop.MidiOutCaps();

            for (int i = 0; i < Interop.midiOutGetNumDevs(); i++)
            {
                Interop.midiOutGetDevCaps(i, ref device, Marshal.SizeOf(device));
                cmbMidiPort.Items.Add(new MidiOutDevice() { Device = device, DeviceId = i });
            }

            if (cmbMidiPort.Items.Count > 0)
            {
                cmbMidiPort.SelectedIndex = 0;
            }
        }
        protected void LoadInstruments()
        {
            lstInstruments.Items.Clear();
            IEnumerable<MidiProgram> list = MidiProgram.ConvertList(MidiInfo.Instruments);
            foreach (MidiProgram program in list)
            {
                lstInstruments.Items.Add(program);
            }
        }

        private void cmbMidiPort_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            MidiOutDevice dev = cmbMidiPort.SelectedItem as MidiOutDevice;
            // An open connector keeps its port, which matches IsLocked disabling the combo while
            // the connector is open.
            if (dev != null && connector != null && !connector.IsOpened)
            {
                connector.MidiPort = dev.DeviceId;
            }
        }

        private void lstInstruments_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            MidiProgram instrument = lstInstruments.SelectedItem as MidiProgram;
            if (instrument != null && connector != null)
            {
                connector.ProgramChange(instrument);
            }
        }

        #region IConfigPanel Members

        /// <summary>
        /// Loads a profile into the config panel.
        /// </summary>
        /// <param name="profile">Profile instance containing settings.</param>
        public void SetProfile(Profile profile)
        {
            if (profile != null)
            {
                int index = 0;
                // A value that does not parse gives 0; if no listed device has that id, the
                // current selection stays.
                int.TryParse(profile["WinMidiPort"], out index);
                foreach (MidiOutDevice dev in cmbMidiPort.Items)
                {
                    if (dev != null && dev.DeviceId == index)
                    {
                        cmbMidiPort.SelectedItem = dev;
                        break;
                    }
                }

                int instrument = 0;
                int.TryParse(profile["WinMidiInstrument"], out instrument);
                // Setting the index fires lstInstruments_SelectedIndexChanged, so a stored
                // instrument is sent as a program change when a connector is set. The stored value
                // must be -1 or a valid position, otherwise ListBox throws
                // ArgumentOutOfRangeException.
                lstInstruments.SelectedIndex = instrument;
            }
        }

        /// <summary>
        /// Returns a profile containing settings from the config panel.
        /// </summary>
        /// <returns>Loaded profile.</returns>
        public Profile GetProfile()
        {
            Profile profile = new Profile();
            MidiOutDevice dev = cmbMidiPort.SelectedItem as MidiOutDevice;
            // With no port selected, the port is saved as 0.
            profile["WinMidiPort"] = (dev != null ? dev.DeviceId : 0).ToString();
            // Saves the list position rather than the program number, so SetProfile restores by
            // position, and -1 means no selection.
            profile["WinMidiInstrument"] = lstInstruments.SelectedIndex.ToString();
            return profile;
        }

        /// <summary>
        /// Returns the user control.
        /// </summary>
        /// <returns></returns>
        public UserControl GetUserControl()
        {
            return this;
        }

        public class MidiOutDevice
        {
            public Interop.MidiOutCaps Device { get; set; }
            public int DeviceId { get; set; }
            public override string ToString()
            {
                // When the device caps carry no name, the entry falls back to its type name.
                return (Device.name == null ? base.ToString() : Device.name);
            }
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
            this.label4 = new Label();
            this.lblInstruments = new Label();
            this.lstInstruments = new ListBox();
            this.cmbMidiPort = new ComboBox();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 13);
            this.label4.TabIndex = 18;
            this.label4.Text = "MIDI Device:";
            // 
            // lblInstruments
            // 
            this.lblInstruments.AutoSize = true;
            this.lblInstruments.Location = new System.Drawing.Point(0, 45);
            this.lblInstruments.Name = "lblInstruments";
            this.lblInstruments.Size = new System.Drawing.Size(64, 13);
            this.lblInstruments.TabIndex = 17;
            this.lblInstruments.Text = "Instruments:";
            // 
            // lstInstruments
            // 
            this.lstInstruments.FormattingEnabled = true;
            this.lstInstruments.Location = new System.Drawing.Point(3, 61);
            this.lstInstruments.Name = "lstInstruments";
            this.lstInstruments.Size = new System.Drawing.Size(164, 186);
            this.lstInstruments.TabIndex = 15;
            this.lstInstruments.SelectedIndexChanged += new System.EventHandler(this.lstInstruments_SelectedIndexChanged);
            // 
            // cmbMidiPort
            // 
            this.cmbMidiPort.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMidiPort.FormattingEnabled = true;
            this.cmbMidiPort.Location = new System.Drawing.Point(3, 19);
            this.cmbMidiPort.Name = "cmbMidiPort";
            this.cmbMidiPort.Size = new System.Drawing.Size(164, 21);
            this.cmbMidiPort.TabIndex = 14;
            this.cmbMidiPort.SelectedIndexChanged += new System.EventHandler(this.cmbMidiPort_SelectedIndexChanged);
            // 
            // WindowsMidiForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblInstruments);
            this.Controls.Add(this.lstInstruments);
            this.Controls.Add(this.cmbMidiPort);
            this.Name = "WindowsMidiForm";
            this.Size = new System.Drawing.Size(170, 256);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
