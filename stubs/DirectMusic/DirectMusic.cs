// Stand-in for Windows DirectMusic and the native DirectMidi classes that drive it. DirectMusic is a
// Windows-only synthesizer and loader; this plain replacement lets DirectMidi.dll run here. It
// offers one software synthesizer port, parses DLS collections for real (RIFF "DLS ", instrument
// names and patches; the default one is default.dls beside DirectMidi.dll), tracks which
// instrument is downloaded on which patch, and prints each MIDI message it plays with that
// instrument. Every other call answers S_OK and keeps what it is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal partial class NativeMethods
{
	private const int S_OK = 0;
	private const int S_FALSE = 1;
	private const string SynthName = "DirectMusic stand-in software synthesizer";

	private class PortState
	{
		public bool Active;
		public readonly Dictionary<uint, string> Instruments = new Dictionary<uint, string>();
		public readonly byte[] Programs = new byte[16];
	}

	private struct Instrument
	{
		public string Name;
		public uint Patch;
	}

	private static readonly object sync = new object();
	private static readonly Dictionary<nint, PortState> ports = new Dictionary<nint, PortState>();
	private static readonly Dictionary<nint, List<Instrument>> collections = new Dictionary<nint, List<Instrument>>();
	private static readonly Dictionary<nint, int> references = new Dictionary<nint, int>();
	private static readonly Dictionary<string, object[]> calls = new Dictionary<string, object[]>();

	internal static int AdviseCookie;

	internal unsafe static void AddRefInterface(IUnknown* p)
	{
		lock (sync)
		{
			references.TryGetValue((nint)p, out int count);
			references[(nint)p] = count + 1;
		}
	}

	internal unsafe static void ReleaseInterface(IUnknown* p)
	{
		lock (sync)
		{
			if (references.TryGetValue((nint)p, out int count) && count > 1)
			{
				references[(nint)p] = count - 1;
			}
			else
			{
				references.Remove((nint)p);
			}
		}
	}

	/// <summary>
	/// Any other method of a native object: it keeps the arguments and succeeds.
	/// </summary>
	internal unsafe static int CallNative(void* h, string method, params object[] args)
	{
		lock (sync)
		{
			calls[(nint)h + ":" + method] = args;
		}
		return S_OK;
	}

	internal unsafe static int DirectMusicInitialize(directmidi.CDirectMusic* h, IntPtr hWnd, object directSound)
	{
		return CallNative(h, "Initialize", hWnd, directSound);
	}

	internal unsafe static int PortInitialize(directmidi.CMidiPort* h, directmidi.CDirectMusic* music)
	{
		lock (sync)
		{
			ports[(nint)h] = new PortState();
		}
		return S_OK;
	}

	/// <summary>
	/// Port numbers count from 1; there is one, the software synthesizer. Past it, S_FALSE.
	/// </summary>
	internal unsafe static int PortGetInfo(directmidi.CMidiPort* h, uint number, directmidi.INFOPORT* info)
	{
		if (number != 1u)
		{
			return S_FALSE;
		}
		StringToWide((char*)info, 256u, SynthName);
		*(uint*)((nint)info + 256) = (uint)(DirectMidi.DMUS_PC.AVAILABLE | DirectMidi.DMUS_PC.SOFTSYNTH | DirectMidi.DMUS_PC.DLS);
		*(uint*)((nint)info + 260) = *(uint*)h;
		*(uint*)((nint)info + 276) = 32u;
		*(uint*)((nint)info + 280) = 1u;
		*(uint*)((nint)info + 284) = 44100u;
		Guid synth = new Guid("c8a4b1e2-5d3f-4a6b-9e7c-1f2d3e4a5b6c");
		byte[] bytes = synth.ToByteArray();
		for (int i = 0; i < 16; i++)
		{
			*(byte*)((nint)info + 300 + i) = bytes[i];
		}
		return S_OK;
	}

	internal unsafe static int PortActivate(directmidi.CMidiPort* h, directmidi.INFOPORT* info, uint sysExSize)
	{
		lock (sync)
		{
			if (!ports.TryGetValue((nint)h, out PortState port) || WideToString((char*)info) != SynthName)
			{
				return E_FAIL;
			}
			port.Active = true;
		}
		return S_OK;
	}

	internal unsafe static int PortActivateFromInterface(directmidi.CMidiPort* h, IDirectMusicPort* port, uint sysExSize)
	{
		lock (sync)
		{
			if (!ports.TryGetValue((nint)h, out PortState state))
			{
				return E_FAIL;
			}
			state.Active = true;
		}
		return S_OK;
	}

	internal unsafe static int PortRelease(directmidi.CMidiPort* h)
	{
		lock (sync)
		{
			if (ports.TryGetValue((nint)h, out PortState port))
			{
				port.Active = false;
				port.Instruments.Clear();
			}
		}
		return S_OK;
	}

	private unsafe static PortState ActivePort(directmidi.COutputPort* h)
	{
		return ports.TryGetValue((nint)h, out PortState port) && port.Active ? port : null;
	}

	/// <summary>
	/// The instrument plays on its MIDI patch, at offset 24, from now on.
	/// </summary>
	internal unsafe static int OutputPortDownload(directmidi.COutputPort* h, directmidi.CInstrument* instrument)
	{
		lock (sync)
		{
			PortState port = ActivePort(h);
			if (port == null)
			{
				return E_FAIL;
			}
			port.Instruments[*(uint*)((nint)instrument + 24)] = WideToString((char*)((nint)instrument + 28));
		}
		return S_OK;
	}

	internal unsafe static int OutputPortUnload(directmidi.COutputPort* h, directmidi.CInstrument* instrument)
	{
		lock (sync)
		{
			PortState port = ActivePort(h);
			if (port == null)
			{
				return E_FAIL;
			}
			port.Instruments.Remove(*(uint*)((nint)instrument + 24));
		}
		return S_OK;
	}

	/// <summary>
	/// Plays a packed channel message: a program change picks the channel's patch, and each message
	/// is printed with the instrument downloaded on that patch.
	/// </summary>
	internal unsafe static int OutputPortSend(directmidi.COutputPort* h, uint msg, uint channelGroup)
	{
		byte command, channel, data1, data2;
		UnpackChannelMessage(msg, &command, &channel, &data1, &data2);
		lock (sync)
		{
			PortState port = ActivePort(h);
			if (port == null)
			{
				return E_FAIL;
			}
			if (command == (byte)DirectMidi.MidiMessage.ProgramChange)
			{
				port.Programs[channel] = data1;
			}
			port.Instruments.TryGetValue(port.Programs[channel], out string name);
			Console.WriteLine("DirectMusic: {0:X2} {1:X2} {2:X2} channel {3} on {4}", command | channel, data1, data2, channel, name ?? "(no instrument)");
		}
		return S_OK;
	}

	internal unsafe static void SetInstrumentPatch(directmidi.CInstrument* h, uint patch)
	{
		*(uint*)((nint)h + 24) = patch;
	}

	internal unsafe static int DlsLoaderInitialize(directmidi.CDLSLoader* h)
	{
		return CallNative(h, "Initialize");
	}

	/// <summary>
	/// Reads the instruments of a DLS file; null reads the default collection beside this library.
	/// </summary>
	internal unsafe static int DlsLoaderLoad(directmidi.CDLSLoader* h, string fileName, directmidi.CCollection* collection)
	{
		string path = fileName ?? Path.Combine(Path.GetDirectoryName(typeof(NativeMethods).Assembly.Location), "default.dls");
		List<Instrument> instruments;
		try
		{
			instruments = ReadDls(File.ReadAllBytes(path));
		}
		catch (Exception)
		{
			return E_FAIL;
		}
		if (instruments == null)
		{
			return E_FAIL;
		}
		lock (sync)
		{
			collections[(nint)collection] = instruments;
		}
		return S_OK;
	}

	internal unsafe static int DlsLoaderUnload(directmidi.CDLSLoader* h, directmidi.CCollection* collection)
	{
		lock (sync)
		{
			collections.Remove((nint)collection);
		}
		return S_OK;
	}

	internal unsafe static int CollectionEnumInstrument(directmidi.CCollection* h, uint index, directmidi.INSTRUMENTINFO* info)
	{
		lock (sync)
		{
			if (!collections.TryGetValue((nint)h, out List<Instrument> instruments))
			{
				return E_FAIL;
			}
			if (index >= instruments.Count)
			{
				return S_FALSE;
			}
			StringToWide((char*)info, 520u, instruments[(int)index].Name);
			*(uint*)((nint)info + 520) = instruments[(int)index].Patch;
		}
		return S_OK;
	}

	/// <summary>
	/// Fills the instrument with the collection's one of that patch: patch numbers at 20 and 24,
	/// the name at 28.
	/// </summary>
	internal unsafe static int CollectionGetInstrument(directmidi.CCollection* h, directmidi.CInstrument* instrument, directmidi.INSTRUMENTINFO* info)
	{
		uint patch = *(uint*)((nint)info + 520);
		lock (sync)
		{
			if (!collections.TryGetValue((nint)h, out List<Instrument> instruments))
			{
				return E_FAIL;
			}
			foreach (Instrument item in instruments)
			{
				if (item.Patch == patch)
				{
					*(uint*)((nint)instrument + 20) = patch;
					*(uint*)((nint)instrument + 24) = patch & 0x7Fu;
					StringToWide((char*)((nint)instrument + 28), 520u, item.Name);
					return S_OK;
				}
			}
		}
		return E_INVALIDARG;
	}

	/// <summary>
	/// The instruments of a RIFF "DLS " form: each LIST "ins " holds an "insh" header (regions,
	/// bank, program) and a LIST "INFO" with its "INAM" name. Null when the data is not DLS.
	/// </summary>
	private static List<Instrument> ReadDls(byte[] data)
	{
		if (data.Length < 12 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || Encoding.ASCII.GetString(data, 8, 4) != "DLS ")
		{
			return null;
		}
		var result = new List<Instrument>();
		ReadChunks(data, 12, Math.Min(data.Length, 8 + BitConverter.ToInt32(data, 4)), result, null);
		return result;
	}

	private static void ReadChunks(byte[] data, int start, int end, List<Instrument> result, Instrument[] current)
	{
		for (int pos = start; pos + 8 <= end;)
		{
			string id = Encoding.ASCII.GetString(data, pos, 4);
			int size = BitConverter.ToInt32(data, pos + 4);
			int body = pos + 8;
			if (id == "LIST" && size >= 4)
			{
				if (Encoding.ASCII.GetString(data, body, 4) == "ins ")
				{
					var instrument = new Instrument[1];
					ReadChunks(data, body + 4, body + size, result, instrument);
					result.Add(instrument[0]);
				}
				else
				{
					ReadChunks(data, body + 4, body + size, result, current);
				}
			}
			else if (id == "insh" && current != null && size >= 12)
			{
				uint bank = BitConverter.ToUInt32(data, body + 4);
				uint program = BitConverter.ToUInt32(data, body + 8);
				current[0].Patch = ((bank >> 8) & 0x7Fu) << 16 | (bank & 0x7Fu) << 8 | (program & 0x7Fu);
			}
			else if (id == "INAM" && current != null)
			{
				current[0].Name = Encoding.ASCII.GetString(data, body, size).TrimEnd('\0');
			}
			pos = body + size + (size & 1);
		}
	}
}
