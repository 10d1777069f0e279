/*
 * Lets the user route messages between two chosen connectors through a filter, with each
 * connector's settings kept in named profiles. The constructor fills both connector lists and the
 * profile list, and selecting a list item reloads the matching config panel and profile section.
 * Each profile is stored in three sections: "L" for the input panel, "R" for the output panel and
 * "G" for the port names and octave shift. Connect builds a MidiFilter from the two selected
 * connectors, and their received messages are formatted and raised on the form's thread through
 * ReportMessage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Branetor.Common;
using Branetor.Midi;

namespace Branetor.Forms
{
    public class RedirectForm : Form
    {
        /// <summary>
        /// Backing flag for IsOpened; it decides which controls RefreshControls locks.
        /// </summary>
        private bool isOpened;
        /// <summary>
        /// Config panel of the currently selected input connector, or null when that connector
        /// offers none; SaveProfile and LoadProfile skip the "L" section while it is null.
        /// </summary>
        private IConfigPanel inputConfigPanel;
        private IConfigPanel outputConfigPanel;
        /// <summary>
        /// Plugin manager kept for the form's lifetime; each plugin it finds adds connectors to
        /// both lists.
        /// </summary>
        private PluginManager<IConnector> man;

        public RedirectForm()
        {
            // The load order matters: connectors must be in the lists before LoadProfiles selects
            // a profile, because loading a profile picks ports by matching their names.
            InitializeComponent();

            LoadPlugins();
            LoadInputs();
            LoadOutputs();
            LoadProfiles();
        }

        public bool IsOpened
        {
            get
            {
                return this.isOpened;
            }
            // Setting the flag also refreshes the controls, so ports and profiles stay locked
            // while connected.
            set
            {
                this.isOpened = value;
                this.RefreshControls();
            }
        }

        public IFilter Filter { get; set; }

        /// <summary>
        /// Null when nothing is selected or the selected item is not a connector.
        /// </summary>
        public IConnector Input
        {
            get
            {
                return this.cmbInput.SelectedItem as IConnector;
            }
        }

        public IConnector Output
        {
            get
            {
                return this.cmbOutput.SelectedItem as IConnector;
            }
        }

        public string SelectedProfileName
        {
            get
            {
                return this.cmbProfile.SelectedItem as string ?? "Default";
            }
            // Matches by display text. A null value, or a name not in the list, leaves the
            // selection unchanged; a match fires the profile combo's change handler.
            set
            {
                if (value != null)
                {
                    Object[] addedItems = new Object[this.cmbProfile.Items.Count];
                    this.cmbProfile.Items.CopyTo(addedItems, 0);

                    foreach (Object item in addedItems)
                    {
                        if (item.ToString() == value.ToString())
                        {
                            this.cmbProfile.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
        }

        public int OctaveShift
        {
            get
            {
                // Items run "-3" to "+3", so index 0 maps to -3 and index 3 to 0. With no
                // selection, such as after typed text, there is no shift.
                return this.cmbOctaveShift.SelectedIndex < 0 ? 0 : this.cmbOctaveShift.SelectedIndex - 3;
            }
        }

        protected void LoadPlugins()
        {
            this.man = new PluginManager<IConnector>();
            // Each found plugin creates two separate instances, one per list, so the input and
            // output never share one connector object.
            this.man.PluginFound += delegate(object sender, Common.EventArgs<Plugin<IConnector>> e)
            {
                if (e.Result != null && e.Result.Type != null)
                {
                    this.cmbInput.Items.Add(e.Result.CreateInstance());
                    this.cmbOutput.Items.Add(e.Result.CreateInstance());
                }
            };
            this.man.PluginBasePath = AppConfig.PluginBasePath;
            this.man.Logger = new Logger();
            this.man.LoadPluginsAsync();
            this.man.AutoLoad = true;
        }

        /// <summary>
        /// The list is cleared and refilled with fresh connectors. Selecting index 0 fires
        /// cmbInput_SelectedIndexChanged; at construction no profile is selected yet, so that
        /// handler reads the "Default" profile.
        /// </summary>
        protected void LoadInputs()
        {
            this.cmbInput.Items.Clear();

            List<IConnector> list = new List<IConnector>();

            // serial port
            list.Add(new SerialPortConnector());

            // If constructing DirectMidiConnector throws, that connector is left out and the rest
            // are still added.
            try
            {
                // direct midi
                list.Add(new DirectMidiConnector());
            }
            catch { }

            // udp port
            list.Add(new UdpConnector());

            // Toub C# wrapper
            list.Add(new ToubMidiConnector());

            // Sanford C# wrapper
            list.Add(new SanfordMidiConnector());

            foreach (IConnector item in list)
            {
                this.cmbInput.Items.Add(item);
            }

            if (this.cmbInput.Items.Count > 0)
            {
                this.cmbInput.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Same steps as LoadInputs, but with new instances for the output list, so each side gets
        /// its own objects.
        /// </summary>
        protected void LoadOutputs()
        {
            this.cmbOutput.Items.Clear();

            List<IConnector> list = new List<IConnector>();

            // serial port
            list.Add(new SerialPortConnector());

            try
            {
                // direct midi
                list.Add(new DirectMidiConnector());
            }
            catch { }

            // udp port
            list.Add(new UdpConnector());

            // Toub C# wrapper
            list.Add(new ToubMidiConnector());

            // Sanford C# wrapper
            list.Add(new SanfordMidiConnector());

            foreach (IConnector item in list)
            {
                this.cmbOutput.Items.Add(item);
            }

            if (this.cmbOutput.Items.Count > 0)
            {
                this.cmbOutput.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Control 0 of each group box is its connector combo and control 1 is the config panel, so
        /// any earlier panel is removed before the new one is placed below the combo. The box grows
        /// to the panel height plus 50, and then both boxes take the taller height. For example, a
        /// 100-high panel makes its box 150; a 53-high other box is raised to 150, and the form
        /// becomes 298.
        /// </summary>
        protected void LoadConfigPanel(GroupBox groupbox, IConfigPanel panel)
        {
            if (groupbox.Controls.Count > 1)
            {
                groupbox.Controls.RemoveAt(1);
            }
            if (panel != null)
            {
                UserControl userControl = panel.GetUserControl();
                if (userControl != null)
                {
                    userControl.Location = new Point(9, 45);
                    groupbox.Height = userControl.Height + userControl.Location.Y + 5;
                    groupbox.Controls.Add(userControl);
                }
            }
            if (this.gbInput.Height < this.gbOutput.Height)
            {
                this.gbInput.Height = this.gbOutput.Height;
            }
            else
            {
                this.gbOutput.Height = this.gbInput.Height;
            }
            if (this.gbOutput.Height > groupbox.Height)
            {
                this.gbInput.Height = groupbox.Height;
                this.gbOutput.Height = groupbox.Height;
            }
            this.Height = groupbox.Height + 148;
        }

        /// <summary>
        /// When no profiles exist, an empty "L" section and the current settings are saved as
        /// "Default" first, so the list is never left empty.
        /// </summary>
        protected void LoadProfiles()
        {
            IList<string> profileNames = Profile.GetProfileNames();

            if (profileNames == null || profileNames.Count == 0)
            {
                Profile profile = new Profile();
                profile.Save("Default", "L");
                this.SaveProfile("Default");

                AppConfig.DefaultProfileName = profile.Name;
                profileNames = Profile.GetProfileNames();
            }

            this.cmbProfile.Items.Clear();
            foreach (string item in profileNames)
            {
                this.cmbProfile.Items.Add(item);
            }
            {
                if (this.cmbProfile.Items.Count > 0)
                {
                    // The stored default name is read first, since selecting an item stores that
                    // item's name as the default.
                    string defaultProfileName = AppConfig.DefaultProfileName;

                    this.cmbProfile.SelectedIndex = 0;

                    // Selekcija default profila

                    if (!string.IsNullOrEmpty(defaultProfileName))
                    {
                        int count = this.cmbProfile.Items.Count;
                        for (int i = 0; i < count; i++)
                        {
                            string item = this.cmbProfile.Items[i] as string;
                            if (item == defaultProfileName)
                            {
                                this.cmbProfile.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                }
                // Delete is enabled only while more than one profile exists, so the last one
                // cannot be removed.
                this.btnDelete.Enabled = this.cmbProfile.Items.Count > 1;
            }

        }

        /// <summary>
        /// A single Profile object is reloaded for each section in turn. Port and octave items are
        /// matched by display text against the values SaveProfile wrote, and changing a port
        /// selection fires its handler, which swaps in that connector's panel.
        /// </summary>
        protected void LoadProfile(string name)
        {
            Profile profile = new Profile();

            if (this.inputConfigPanel != null)
            {
                profile.Load(name, "L");
                this.inputConfigPanel.SetProfile(profile);
            }
            if (this.outputConfigPanel != null)
            {
                profile.Load(name, "R");
                this.outputConfigPanel.SetProfile(profile);
            }

            // common
            profile.Load(name, "G");
            foreach (Object item in this.cmbInput.Items)
            {
                if (item.ToString() == profile["LeftPort"])
                {
                    this.cmbInput.SelectedItem = item;
                    break;
                }
            }
            foreach (Object item in this.cmbOutput.Items)
            {
                if (item.ToString() == profile["RightPort"])
                {
                    this.cmbOutput.SelectedItem = item;
                    break;
                }
            }
            foreach (Object item in this.cmbOctaveShift.Items)
            {
                if (item.ToString() == profile["OctaveShift"])
                {
                    this.cmbOctaveShift.SelectedItem = item;
                    break;
                }
            }
        }

        protected void SaveProfile()
        {
            this.SaveProfile(this.SelectedProfileName);
        }

        /// <summary>
        /// Port names are stored as the connectors' display text, so LoadProfile can find them
        /// again only while that text stays the same. A null panel or a null panel profile skips
        /// its section, and a missing selection leaves that key unset.
        /// </summary>
        protected void SaveProfile(string name)
        {
            Profile profileLeft = this.inputConfigPanel != null ? this.inputConfigPanel.GetProfile() : null;
            Profile profileRight = this.outputConfigPanel != null ? this.outputConfigPanel.GetProfile() : null;

            if (profileLeft != null)
            {
                profileLeft.Save(name, "L");
            }
            if (profileRight != null)
            {
                profileRight.Save(name, "R");
            }

            // common
            Profile profile = new Profile();
            if (this.cmbOctaveShift.SelectedItem != null)
            {
                profile["OctaveShift"] = this.cmbOctaveShift.SelectedItem.ToString();
            }
            if (this.cmbInput.SelectedItem != null)
            {
                profile["LeftPort"] = this.cmbInput.SelectedItem.ToString();
            }
            if (this.cmbOutput.SelectedItem != null)
            {
                profile["RightPort"] = this.cmbOutput.SelectedItem.ToString();
            }
            profile.Save(name, "G");
        }

        protected void RefreshControls()
        {
            this.cmbInput.Enabled = !isOpened;
            this.cmbOutput.Enabled = !isOpened;
            this.cmbProfile.Enabled = !isOpened;
            this.btnNewProfile.Enabled = !isOpened;
            this.btnSave.Enabled = !isOpened;
            this.btnDelete.Enabled = !isOpened;
            this.btnOpen.Text = isOpened ? "&Disconnect" : "&Connect";
            // Delete stays disabled while connected or when only one profile remains.
            this.btnDelete.Enabled = !isOpened && this.cmbProfile.Items.Count > 1;
        }

        /// <summary>
        /// Builds one log line: the direction padded to four characters, then the hex bytes. For
        /// MidiMessage it adds the event, note, velocity and channel in padded columns, giving for
        /// example "-&gt;  900c   ...". Any other message gets "unknown" appended directly after
        /// the hex.
        /// </summary>
        protected string BuildLogMessage(IMessage message, string direction)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0,-4}", direction);

            // Each byte is written as two hex digits without separators. For example, 0x90 and
            // 0x0C give "900c".
            byte[] array = message.Encode();
            string s = "";
            foreach (byte item in array)
            {
                s += item.ToString("x2");
            }

            if (message is MidiMessage)
            {
                MidiMessage extMessage = message as MidiMessage;
                sb.Append(s).Append("   ");
                sb.AppendFormat("{0,-10}   ", extMessage.Event.ToString());
                sb.AppendFormat("Note {0,-3}   ", (int)extMessage.Note);
                sb.AppendFormat("Velocity {0,-3}   ", (int)extMessage.Velocity);
                sb.AppendFormat("Channel {0,-3}", (int)extMessage.Channel);
            }
            else
            {
                sb.Append(s);
                sb.Append("unknown");
            }

            return sb.ToString();
        }

        void Input_Received(object sender, Branetor.Common.EventArgs<IMessage> e)
        {
            // BeginInvoke queues the report onto the form's thread, so ReportMessage subscribers
            // can touch controls whatever thread raised Received.
            this.BeginInvoke(new MethodInvoker(() =>
            {
                OnReportMessage(this.BuildLogMessage(e.Result, "->"));
            }));
        }

        void Output_Received(object sender, Branetor.Common.EventArgs<IMessage> e)
        {
            this.BeginInvoke(new MethodInvoker(() =>
            {
                OnReportMessage(this.BuildLogMessage(e.Result, "<-"));
            }));
        }

        /// <summary>
        /// Toggles the connection. A failed Open leaves IsOpened as it was and shows the exception
        /// text; a false result from Open marks the form closed.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            if (this.IsOpened)
            {
                if (this.Filter != null)
                {
                    this.Filter.Close();
                }
                this.IsOpened = false;
            }
            else
            {
                // Any earlier filter is closed, and lets go of its ports, before a new one is
                // created from the currently selected ports.
                if (this.Filter != null)
                {
                    this.Filter.Close();
                    this.Filter.Port1 = null;
                    this.Filter.Port2 = null;
                }
                this.Filter = new MidiFilter(this.Input, this.Output)
                {
                    OctaveShift = this.OctaveShift
                };
                if (this.Input != null)
                {
                    // Removing the handler before adding it keeps a connector that is connected
                    // again from reporting each message twice.
                    this.Input.Received -= Input_Received;
                    this.Input.Received += Input_Received;
                }
                if (this.Output != null)
                {
                    this.Output.Received -= Output_Received;
                    this.Output.Received += Output_Received;
                }
                try
                {
                    this.IsOpened = this.Filter.Open();
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Cannot open ports!" + Environment.NewLine + exc.Message,
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnNewProfile_Click(object sender, EventArgs e)
        {
            PromptForm promptForm = new PromptForm();
            // The new profile stores the current settings under the typed name. The list is then
            // reloaded, and the new name is selected, which also makes it the default.
            promptForm.Response += delegate(object s, Branetor.Common.EventArgs<string> args)
            {
                SaveProfile(args.Result);
                this.LoadProfiles();
                this.SelectedProfileName = args.Result;
            };
            promptForm.ShowDialog();
            promptForm.Dispose();
        }

        private void btnSaveProfile_Click(object sender, EventArgs e)
        {
            this.SaveProfile();
            this.RefreshControls();
        }

        /// <summary>
        /// Only a profile that Profile.Delete reports as removed leaves the list. The previous
        /// entry is then selected, for example deleting index 2 selects index 1 and deleting index
        /// 0 selects the new index 0. An emptied list is rebuilt, which recreates "Default".
        /// </summary>
        private void btnDeleteProfile_Click(object sender, EventArgs e)
        {
            string item = this.cmbProfile.SelectedItem as string;
            if (item != null && Profile.Delete(item))
            {
                int index = this.cmbProfile.SelectedIndex;
                this.cmbProfile.Items.RemoveAt(index);

                if (this.cmbProfile.Items.Count == 0)
                {
                    this.LoadProfiles();
                }
                else
                {
                    this.cmbProfile.SelectedIndex = index - 1 >= 0 ? index - 1 : 0;
                }
            }
            this.RefreshControls();
        }

        /// <summary>
        /// Loading runs before the name is stored as the default; LoadProfiles depends on this to
        /// read the old default first.
        /// </summary>
        private void cmbProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.LoadProfile(this.SelectedProfileName);
            AppConfig.DefaultProfileName = this.SelectedProfileName;
        }

        /// <summary>
        /// The new connector's panel replaces the old one and receives the "L" section of the
        /// selected profile; a connector without a panel leaves the field null.
        /// </summary>
        private void cmbInput_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.Input != null)
            {
                IConfigPanel configPanel = this.Input.GetConfigPanel();
                this.inputConfigPanel = configPanel;
                this.LoadConfigPanel(this.gbInput, configPanel);
                string profileName = this.SelectedProfileName;
                Profile profile = new Profile();
                profile.Load(profileName, "L");
                configPanel?.SetProfile(profile);
            }
        }

        /// <summary>
        /// Mirrors the input handler, using the output group box and the "R" section.
        /// </summary>
        private void cmbOutput_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.Output != null)
            {
                IConfigPanel configPanel = this.Output.GetConfigPanel();
                this.outputConfigPanel = configPanel;
                this.LoadConfigPanel(this.gbOutput, configPanel);
                string profileName = this.SelectedProfileName;
                Profile profile = new Profile();
                profile.Load(profileName, "R");
                configPanel?.SetProfile(profile);
            }
        }

        /// <summary>
        /// Updates an open MidiFilter at once, so the shift can change without reconnecting; other
        /// filter types are left alone.
        /// </summary>
        private void cmbOctaveShift_SelectedIndexChanged(object sender, EventArgs e)
        {
            MidiFilter existingFilter = this.Filter as MidiFilter;
            if (existingFilter != null)
            {
                existingFilter.OctaveShift = this.OctaveShift;
            }
        }

        public event EventHandler<Branetor.Common.EventArgs<string>> ReportMessage;

        /// <summary>
        /// Raised only when there are subscribers.
        /// </summary>
        protected virtual void OnReportMessage(string message)
        {
            if (this.ReportMessage != null)
            {
                this.ReportMessage(this, new Branetor.Common.EventArgs<string>(message));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The COM1 to COM6 items in the three combos are replaced when the constructor's Load
        /// methods clear the lists. The octave combo accepts typed text and starts with text "0"
        /// but no selected index, which gives a shift of 0.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RedirectForm));

            this.gbProfile = new GroupBox();
            this.btnNewProfile = new Button();
            this.btnSave = new Button();
            this.btnDelete = new Button();
            this.cmbProfile = new ComboBox();
            this.gbInput = new GroupBox();
            this.cmbInput = new ComboBox();
            this.btnOpen = new Button();
            this.gbOutput = new GroupBox();
            this.cmbOutput = new ComboBox();
            this.cmbOctaveShift = new ComboBox();
            this.lblOctaveShift = new Label();
            this.gbProfile.SuspendLayout();
            this.gbInput.SuspendLayout();
            this.gbOutput.SuspendLayout();
            base.SuspendLayout();

            // groupbox
            this.gbProfile.Controls.Add(this.btnNewProfile);
            this.gbProfile.Controls.Add(this.btnSave);
            this.gbProfile.Controls.Add(this.btnDelete);
            this.gbProfile.Controls.Add(this.cmbProfile);
            this.gbProfile.Location = new Point(12, 12);
            this.gbProfile.Name = "gbProfile";
            this.gbProfile.Size = new Size(386, 53);
            this.gbProfile.TabIndex = 0;
            this.gbProfile.TabStop = false;
            this.gbProfile.Text = "Profile";

            // btnNew
            this.btnNewProfile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnNewProfile.Location = new Point(187, 0x13);
            this.btnNewProfile.Name = "btnNewProfile";
            this.btnNewProfile.Size = new Size(0x35, 0x17);
            this.btnNewProfile.TabIndex = 0x21;
            this.btnNewProfile.Text = "&New";
            this.btnNewProfile.Click += new EventHandler(this.btnNewProfile_Click);

            // btnSave
            this.btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSave.Location = new Point(0xf6, 0x13);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(0x3b, 0x17);
            this.btnSave.TabIndex = 0x1f;
            this.btnSave.Text = "&Save";
            this.btnSave.Click += new EventHandler(this.btnSaveProfile_Click);

            // btnDelete
            this.btnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDelete.Location = new Point(0x137, 0x13);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(0x3d, 0x17);
            this.btnDelete.TabIndex = 0x20;
            this.btnDelete.Text = "&Delete";
            this.btnDelete.Click += new EventHandler(this.btnDeleteProfile_Click);

            // cmbProfile
            this.cmbProfile.FormattingEnabled = true;
            this.cmbProfile.Items.AddRange(new object[]{
                "COM1", 
                "COM2", 
                "COM3", 
                "COM4", 
                "COM5", 
                "COM6"});
            this.cmbProfile.Location = new Point(12, 0x15);
            this.cmbProfile.Name = "cmbProfile";
            this.cmbProfile.Size = new Size(0xa4, 0x15);
            this.cmbProfile.TabIndex = 30;
            this.cmbProfile.SelectedIndexChanged += new EventHandler(this.cmbProfile_SelectedIndexChanged);

            // gbInput
            this.gbInput.Controls.Add(this.cmbInput);
            this.gbInput.Location = new Point(12, 0x4c);
            this.gbInput.Name = "gbInput";
            this.gbInput.Size = new Size(190, 0x35);
            this.gbInput.TabIndex = 0x16;
            this.gbInput.TabStop = false;
            this.gbInput.Text = "Port 1";

            // cmbInput
            this.cmbInput.BackColor = SystemColors.Info;
            this.cmbInput.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbInput.FormattingEnabled = true;
            this.cmbInput.Items.AddRange(new object[]{
                "COM1", 
                "COM2", 
                "COM3", 
                "COM4", 
                "COM5", 
                "COM6"});
            this.cmbInput.Location = new Point(12, 0x13);
            this.cmbInput.Name = "cmbInput";
            this.cmbInput.Size = new Size(0xa4, 0x15);
            this.cmbInput.TabIndex = 2;
            this.cmbInput.SelectedIndexChanged += new EventHandler(this.cmbInput_SelectedIndexChanged);

            // btnOpen
            this.btnOpen.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOpen.Location = new Point(0x143, 0x87);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new Size(0x4b, 0x17);
            this.btnOpen.TabIndex = 0x18;
            this.btnOpen.Text = "&Connect";
            this.btnOpen.Click += new EventHandler(this.btnOpen_Click);

            // gbOutput
            this.gbOutput.Controls.Add(this.cmbOutput);
            this.gbOutput.Location = new Point(0xd0, 0x4c);
            this.gbOutput.Name = "gbOutput";
            this.gbOutput.Size = new Size(190, 0x35);
            this.gbOutput.TabIndex = 0x17;
            this.gbOutput.TabStop = false;
            this.gbOutput.Text = "Port 2";

            // cmbOutput
            this.cmbOutput.BackColor = SystemColors.Info;
            this.cmbOutput.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbOutput.FormattingEnabled = true;
            this.cmbOutput.Items.AddRange(new object[]{
                "COM1", 
                "COM2", 
                "COM3", 
                "COM4", 
                "COM5", 
                "COM6"});
            this.cmbOutput.Location = new Point(12, 0x13);
            this.cmbOutput.Name = "cmbOutput";
            this.cmbOutput.Size = new Size(0xa4, 0x15);
            this.cmbOutput.TabIndex = 2;
            this.cmbOutput.SelectedIndexChanged += new EventHandler(this.cmbOutput_SelectedIndexChanged);

            // cmbOctaveShift
            this.cmbOctaveShift.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmbOctaveShift.FormattingEnabled = true;
            this.cmbOctaveShift.Items.AddRange(new object[]{
                "-3",
                "-2",
                "-1",
                "0",
                "+1",
                "+2",
                "+3"});
            this.cmbOctaveShift.Location = new Point(0x55, 0x89);
            this.cmbOctaveShift.Name = "cmbOctaveShift";
            this.cmbOctaveShift.Size = new Size(0x67, 0x15);
            this.cmbOctaveShift.TabIndex = 0x19;
            this.cmbOctaveShift.Text = "0";
            this.cmbOctaveShift.SelectedIndexChanged += new EventHandler(this.cmbOctaveShift_SelectedIndexChanged);

            // lblOctaveShift
            this.lblOctaveShift.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblOctaveShift.AutoSize = true;
            this.lblOctaveShift.Location = new Point(12, 140);
            this.lblOctaveShift.Name = "lblOctaveShift";
            this.lblOctaveShift.Size = new Size(0x43, 13);
            this.lblOctaveShift.TabIndex = 0x1a;
            this.lblOctaveShift.Text = "Octave shift:";

            // form
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(410, 0xa7);
            base.Controls.Add(this.lblOctaveShift);
            base.Controls.Add(this.cmbOctaveShift);
            base.Controls.Add(this.gbOutput);
            base.Controls.Add(this.btnOpen);
            base.Controls.Add(this.gbInput);
            base.Controls.Add(this.gbProfile);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            base.MaximizeBox = false;
            base.Name = "RedirectForm";
            this.Text = "Port redirection";
            this.gbProfile.ResumeLayout(false);
            this.gbInput.ResumeLayout(false);
            this.gbOutput.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private IContainer components;
        private GroupBox gbProfile;
        private Button btnSave;
        private Button btnDelete;
        private ComboBox cmbProfile;
        /// <summary>
        /// Holds the input combo as control 0; LoadConfigPanel adds the connector's panel as
        /// control 1.
        /// </summary>
        private GroupBox gbInput;
        private ComboBox cmbInput;
        private Button btnOpen;
        private GroupBox gbOutput;
        private ComboBox cmbOutput;
        private ComboBox cmbOctaveShift;
        private Label lblOctaveShift;
        private Button btnNewProfile;
        #endregion
    }
}
