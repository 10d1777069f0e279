/*
 * Pairs a program number and display name with an optional instrument object, and builds numbered
 * lists from plain names.
 */
namespace Branetor.Midi
{
    using System.Collections.Generic;

    public class MidiProgram
    {
        public int Number { get; set; }

        public string Name { get; set; }

        public object Instrument { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Numbers start at 1 in list order, so ["Piano", "Organ"] gives 1 Piano and 2 Organ.
        /// </summary>
        public static System.Collections.Generic.List<MidiProgram> ConvertList(List<string> list)
        {
            List<MidiProgram> result = new List<MidiProgram>();

            int nr = 1;
            foreach (string s in list)
	        {
                result.Add(new MidiProgram() { Number = nr++, Name = s });		 
	        }

            return result;
        }
    }
}
