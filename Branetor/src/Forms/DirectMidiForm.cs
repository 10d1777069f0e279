/*
 * Configuration panel for a DirectMidiConnector that shows the connector's output devices and
 * instrument programs and passes user choices back to it. A device change reopens the connector on
 * that port, an instrument change sends a program change, and the buttons load a chosen DLS file
 * or the default collection. The connector fills the lists through LoadDevices and LoadInstruments
 * and enables them through IsLocked when it opens. SetProfile and GetProfile carry the last DLS
 * path and the device and instrument indices.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Branetor.Common;
using Branetor.Midi;

namespace Branetor.Forms
{
    public partial class DirectMidiForm : UserControl, IConfigPanel
    {
        private DirectMidiConnector connector;
        private OpenFileDialog dialog;
        private string lastDLSPath;

        public DirectMidiForm() 
        {
            InitializeComponent();

            // The placeholder text stays until the connector calls LoadDevices after opening.
            cmbDevices.Text = "(connect to list devices)";
            cmbDevices.Enabled = false;
            lstInstruments.Enabled = false;
        }

        public DirectMidiForm(DirectMidiConnector connector)
            : this()
        {
            this.connector = connector;
            RefreshControls();
        }

        /// <summary>
        /// Passing true enables the lists; the connector sets this from its IsOpened setter, so the
        /// lists are usable only while it is open.
        /// </summary>
        public bool IsLocked
        {
            set
            {
                cmbDevices.Enabled = value;
                lstInstruments.Enabled = value;
            }
        }

        public string LastDLSPath
        {
            get { return lastDLSPath; }
        }

        public int Device
        {
            get { return cmbDevices.SelectedIndex; }
            set
            {
                // Only indices below the item count are applied; with three devices, a stored
                // index of 5 is ignored and the selection is kept.
                if (cmbDevices.Items.Count > value)
                {
                    cmbDevices.SelectedIndex = value;
                }
            }
        }

        public int Instrument
        {
            get { return lstInstruments.SelectedIndex; }
            set
            {
                if (lstInstruments.Items.Count > value)
                {
                    lstInstruments.SelectedIndex = value;
                }
            }
        }

        public void RefreshControls()
        {
            bool isOpened = connector.IsOpened;
            btnDefault.Enabled = isOpened;
            btnLoadDLS.Enabled = isOpened;
        }

        public void LoadDevices()
        {
            cmbDevices.Items.Clear();

            var list = connector.GetDevices();
            foreach (var d in list)
            {
                cmbDevices.Items.Add(d);
            }

            // Selecting index 0 raises cmbDevices_SelectedIndexChanged; during the connector's
            // first Open, IsOpened is still false, so no reopen happens.
            if (cmbDevices.Items.Count > 0)
            {
                cmbDevices.SelectedIndex = 0;
            }
        }

        public void LoadInstruments()
        {
            lstInstruments.Items.Clear();

            var list = connector.GetProgramList();
            foreach (var d in list)
            {
                lstInstruments.Items.Add(d);
            }

            // Selecting the first item raises lstInstruments_SelectedIndexChanged, which sends
            // that instrument's program change.
            if (lstInstruments.Items.Count > 0)
            {
                lstInstruments.SelectedIndex = 0;
            }
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            // A null filename makes the connector load its default collection; clearing the path
            // keeps a later profile from reloading a file.
            connector.LoadDLS(null);
            lastDLSPath = null;
        }

        private void btnLoadDLS_Click(object sender, EventArgs e)
        {
            string path = null;
            // The dialog is built once and reused, so the stored directory is read only on the
            // first click.
            if (dialog == null)
            {
                dialog = new OpenFileDialog() { Filter = "DLS (*.dls)|*.dls" };
                Config.Get("DirectoryForDLS", ref path);
                dialog.InitialDirectory = path ?? Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            DialogResult res = dialog.ShowDialog();
            if (res == DialogResult.OK)
            {
                path = Path.GetDirectoryName(dialog.FileName);
                // The folder is saved before the load is tried, so it is kept even if the file
                // fails to load.
                Config.Set("DirectoryForDLS", path);

                try
                {
                    connector.LoadDLS(dialog.FileName);
                    lastDLSPath = dialog.FileName;
                }
                catch (Exception ex) { Logger.Log(ex); }
            }
        }

        private void cmbDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            DeviceInfo info = cmbDevices.SelectedItem as DeviceInfo;
            // Only an open connector is switched: Close then Open with the chosen port, which
            // skips LoadDevices so this list is not rebuilt inside its own event.
            if (info != null && connector != null && connector.IsOpened)
            {
                connector.Close();
                connector.Open(info.PortInfo);
            }
        }

        private void lstInstruments_SelectedIndexChanged(object sender, EventArgs e)
        {
            MidiProgram prog = lstInstruments.SelectedItem as MidiProgram;
            if (prog != null)
            {
                connector.ProgramChange(prog.Instrument);
            }
        }

        #region IConfigPanel Member

        public void SetProfile(Profile profile)
        {
            if (profile != null)
            {
                string str;
                
                try
                {
                    // The DLS file is loaded before the indices are restored, because loading
                    // rebuilds the instrument list and reselects item 0.
                    str = profile["DirectMidiLastDLSPath"];
                    connector.LoadDLS(str);
                    lastDLSPath = str;
                }
                catch(Exception ex) { Logger.Log(ex); }

                int i;
                // Values that do not parse as integers leave the current selection unchanged.
                if (int.TryParse(profile["DirectMidiDeviceIndex"], out i))
                {
                    Device = i;
                }
                if (int.TryParse(profile["DirectMidiInstrumentIndex"], out i))
                {
                    Instrument = i;
                }
            }
        }

        public Profile GetProfile()
        {
            Profile profile = new Profile();
            profile["DirectMidiLastDLSPath"] = LastDLSPath;
            profile["DirectMidiDeviceIndex"] = Device.ToString();
            profile["DirectMidiInstrumentIndex"] = Instrument.ToString();
            return profile;
        }

        public UserControl GetUserControl()
        {
            return this;
        }
        #endregion
    }
}
