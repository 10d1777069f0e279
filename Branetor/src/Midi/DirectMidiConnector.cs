using System;
using System.Windows.Forms;
using System.Collections.Generic;

using DirectMidi;
using Branetor.Forms;
using Branetor.Common;

namespace Branetor.Midi
{
    ///<summary>
    ///IConnector implementation using DirectX DirectMusic and DirectSound API.
    ///</summary>
    public class DirectMidiConnector : IConnector
    {
        /// <summary>
        /// The DirectMusic object must be initialized before the output port, and the port before
        /// the DLS loader is used; Open keeps that order.
        /// </summary>
        CDirectMusic CDMusic = new CDirectMusic();
        CInputPort CInPort = new CInputPort();
        COutputPort COutPort = new COutputPort();
        CCollection CCollection;
        CDLSLoader CLoader = new CDLSLoader();
        CSampleInstrument CSample = new CSampleInstrument();
        CInstrument CInstrument;
        DirectMidiForm panel;

        /// <summary>
        /// Filled on the first GetDevices call and kept until the list is empty, so later calls
        /// return the same entries without querying the port again.
        /// </summary>
        List<DeviceInfo> deviceList = new List<DeviceInfo>();
        /// <summary>
        /// Rebuilt from the instruments enumerated in the collection each time one is loaded.
        /// </summary>
        List<MidiProgram> programList = new List<MidiProgram>();

        public DirectMidiConnector()
        {
            panel = new DirectMidiForm(this);
        }

        #region Public Functions

        /// <summary>
        /// Receives the INSTRUMENTINFO stored in a MidiProgram; any failure in the unload, fetch or
        /// download sequence is swallowed, so the previous instrument may stay unloaded.
        /// </summary>
        public void ProgramChange(object instrument)
        {
            if (IsOpened)
            {
                try
                {
                    // deactivate current instrument and unload samples
                    COutPort.UnloadInstrument(CInstrument);

                    // Get the instrument from the collection
                    CCollection.GetInstrument(ref CInstrument, instrument as INSTRUMENTINFO);

                    // Set the program change and note range for the instrument
                    CInstrument.SetPatch(0);
                    CInstrument.SetNoteRange(0, 127);

                    // Download samples and activate instrument
                    COutPort.DownloadInstrument(CInstrument);
                }
                catch { }
            }
        }

        /// <summary>
        /// A null filename loads the default collection, as Open does. The program list is rebuilt
        /// from the new collection, and its instruments reach the panel through LoadInstruments.
        /// </summary>
        public void LoadDLS(string filename)
        {
            if (IsOpened)
            {
                try
                {
                    CLoader.UnloadCollection(CCollection);
                    CLoader.LoadDLS(filename, ref CCollection);
                    LoadProgramList();

                    panel.LoadInstruments();
                }
                catch { }
            }
        }
        #endregion

        #region Overriden Functions

        public IEnumerable<DeviceInfo> GetDevices()
        {
            INFOPORT PortInfo = new INFOPORT();
            try
            {
                // Enumeration runs only while the cached list is empty, so a device added after
                // the first call is not listed until deviceList is cleared.
                if (deviceList == null || deviceList.Count == 0)
                {
                    deviceList = new List<DeviceInfo>();

                    uint index = 0;
                    // Port indices are pre-incremented, so querying starts at 1; a return of 1
                    // from GetPortInfo ends the enumeration.
                    while (COutPort.GetPortInfo(++index, ref PortInfo) != 1)
                    {
                        deviceList.Add(new DeviceInfo() { PortInfo = PortInfo, Name = PortInfo.szPortDescription });
                        // Stops at the first port whose flags equal SOFTSYNTH exactly, so ports
                        // listed after it are not added.
                        if (PortInfo.dwFlags == DMUS_PC.SOFTSYNTH) break;
                    }
                }
            }
            catch { }
            return deviceList;
        }

        /// <summary>
        /// Unlike the overload taking an object, this one lets exceptions from the port or
        /// collection propagate to the caller.
        /// </summary>
        public void ProgramChange(int instrument)
        {
            if (IsOpened)
            {
                // deactivate current instrument and unload samples
                COutPort.UnloadInstrument(CInstrument);

                // Get the instrument from the collection
                CCollection.GetInstrument(ref CInstrument, instrument);

                // Set the program change and note range for the instrument
                CInstrument.SetPatch(0);
                CInstrument.SetNoteRange(0, 127);

                // Download samples and activate instrument
                COutPort.DownloadInstrument(CInstrument);
            }
        }

        /// <summary>
        /// Enumerates the instruments in the collection and builds the program list.
        /// </summary>
        private void LoadProgramList()
        {
            uint dwInst = 0;
            INSTRUMENTINFO dmii = new INSTRUMENTINFO();

            programList = new List<MidiProgram>();
            // EnumInstrument returns 0 for each index that exists, so enumeration stops at the
            // first index past the end of the collection.
            while (CCollection.EnumInstrument(dwInst++, ref dmii) == 0)
            {
                programList.Add(new MidiProgram() { Number = (int)dmii.dwPatchInCollection, Name = dmii.szInstName, Instrument = dmii });
            }
        }

        public IEnumerable<MidiProgram> GetProgramList()
        {
            return programList;
        }

        ///<summary>
        ///Gets the name of the device.
        ///</summary>
        public override string ToString()
        {
            return "DirectMidi";
        }
        #endregion

        #region IConnector Implementation

        bool isOpened;
        public bool IsOpened
        {
            get { return isOpened; }
            // Also locks or unlocks the panel's device and instrument lists, so both lists are
            // enabled only while the connector is open.
            set
            {
                isOpened = value;
                panel.IsLocked = value;
            }
        }

        public DataDirection Direction { get { return DataDirection.Output; } }

        public void Open()
        {
            Open(null);
        }

        /// <summary>
        /// A non-null PortInfo marks a device switch from the panel; the device list is then not
        /// reloaded, which would reset its selection and re-enter this method through the selection
        /// handler.
        /// </summary>
        public void Open(INFOPORT PortInfo)
        {
            if (IsOpened)
            {
                panel.RefreshControls();
                return;
            }

            try
            {
                bool hasPortChanged = (PortInfo != null);

                // Start by calling CDirectMusic.Initialize to create the
                // DirectMusic object and the DirectSound object.
                CDMusic.Initialize();

                // Initialize the output port.
                COutPort.Initialize(CDMusic);

                // find the first enabled port
                uint i = 0;
                // Without a chosen port, walks indices from 1 until a port with the AVAILABLE flag
                // is found; past the last port (a return of 1) the connector cannot open.
                if (PortInfo == null)
                {
                    do
                    {
                        if (COutPort.GetPortInfo(++i, ref PortInfo) == 1)
                        {
                            throw new Exception("No available output port.");
                        }
                    } while ((PortInfo.dwFlags & DMUS_PC.AVAILABLE) == 0);
                }

                // Set output port characteristics.
                COutPort.SetPortParams(0, 0, 1, SET.BUS | SET.CHANNELS | SET.SAMPLERATE, 44100);
                // Activate the port
                COutPort.ActivatePort(PortInfo);

                // LOAD PORTIONS FOR THE SECOND INSTRUMENT
                // Sets up the load-DLS object and the collection object to load the .dls files.
                CLoader.Initialize();

                // First, load the default DLS collection
                // otherwise, Windows uses the default General MIDI collection.
                CLoader.LoadDLS(null, ref CCollection);

                LoadProgramList();

                // Access the second instrument.
                CCollection.GetInstrument(ref CInstrument, 1);

                // Set the program change and note range for the instrument.
                CInstrument.SetPatch(0);
                CInstrument.SetNoteRange(0, 127);

                // Download samples and activate instrument.
                try
                {
                    COutPort.DownloadInstrument(CInstrument);
                    // Sends program 0 on channel 0 so the downloaded instrument, patched to 0, is
                    // the one that sounds.
                    COutPort.SendMidiMsg(COutputPort.EncodeMidiMsg(DirectMidi.MidiMessage.ProgramChange, 0, 0, 0), 0);
                }
                catch { }

                panel.LoadInstruments();
                if (!hasPortChanged)
                {
                    panel.LoadDevices();
                }
                // Set before LoadDLS, because LoadDLS does nothing while the connector is closed.
                IsOpened = true;

                LoadDLS(null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("DirectMidi: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Any failure after the port is initialized leaves the connector closed and the port
                // released, with the error shown to the user.
                IsOpened = false;
                COutPort.ReleasePort();
            }

            panel.RefreshControls();
        }

        public void Close()
        {
            try
            {
                // Unload all the instruments in the collection first.
                CLoader.UnloadCollection(CCollection);

                // Unload the instrument.
                COutPort.UnloadInstrument(CInstrument);

                // Release the ports.
                COutPort.ReleasePort();
                CInPort.ReleasePort();
            }
            catch
            { }
            // Runs even if releasing failed, so the connector always reports closed afterwards.
            IsOpened = false;
            panel.RefreshControls();
        }

        public void Send(IMessage message)
        {
            if (IsOpened && message is MidiMessage)
            {
                uint msg = 0;
                MidiMessage mmsg = message as MidiMessage;
                switch (mmsg.Event)
                {
                    case MidiEvents.NoteOn:
                        msg = COutputPort.EncodeMidiMsg(DirectMidi.MidiMessage.NoteOn, mmsg.Channel, mmsg.Note, mmsg.Velocity);
                        break;

                    case MidiEvents.NoteOff:
                        msg = COutputPort.EncodeMidiMsg(DirectMidi.MidiMessage.NoteOff, mmsg.Channel, mmsg.Note, mmsg.Velocity);
                        break;
                }
                // Events other than note-on and note-off leave msg at 0 and are not sent.
                if (msg > 0)
                {
                    COutPort.SendMidiMsg(msg, 0);
                }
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
        #endregion

        public IConfigPanel GetConfigPanel()
        {
            return panel;
        }
    }

    public class DeviceInfo
    {
        public string Name { get; set; }
        public INFOPORT PortInfo { get; set; }
        public override string ToString() { return Name; }
    }
}
