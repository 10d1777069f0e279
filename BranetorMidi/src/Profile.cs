/*
 * Keeps a named set of string settings in memory and persists them to the configuration store
 * under Profiles\<name>\, where each stored key is the panel prefix followed by the setting key.
 * Load reads back only the keys with the given prefix, and Save writes every non-null setting.
 * Static helpers list and delete profiles in the current user's registry and merge profiles in
 * memory.
 */
namespace Branetor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Microsoft.Win32;

    using Branetor.Common;

    public class Profile : IEnumerable
    {
        private string name;
        private Dictionary<string, string> ht;

        public Profile()
        {
            // A new profile gets a random GUID name, so unsaved profiles get distinct storage
            // paths.
            name = Guid.NewGuid().ToString();
            ht = new Dictionary<string, string>();
        }

        public string Name
        {
            get 
            {
                // Null or empty names read as "Unknown", while ProfilePath and ToString use the
                // raw field.
                return string.IsNullOrEmpty(name) ? "Unknown" : name;
            }
            protected set
            {
                this.name = value;
            }
        }

        protected string ProfilePath
        {
            get
            {
                return "Profiles\\" + name + "\\";
            }
        }

        public string this[string key]
        {
            set
            {
                // Assigning null removes the key, and reading a missing key returns null, so a
                // null value and an absent key mean the same thing.
                if (value == null)
                {
                    if (ht.ContainsKey(key))
                    {
                        ht.Remove(key);
                    }
                }
                else
                {
                    if (ht.ContainsKey(key))
                    {
                        ht[key] = value;
                    }
                    else
                    {
                        ht.Add(key, value);
                    }
                }
            }
            get
            {
                string result = null;

                if (ht.ContainsKey(key))
                {
                    result = ht[key];
                }

                return result;
            }
        }

        public void Load(string name, string panel)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Value cannot be null or empty!", "name");

            ht.Clear();
            // Name is set first because ProfilePath is built from it.
            Name = name;

            string[] keys = Config.GetKeys(ProfilePath);

            foreach (string key in keys)
            {
                if (key.Length > 0 && key.StartsWith(panel))
                {
                    string s = null;

                    Config.Get(ProfilePath + key, ref s);

                    // Only the first character of the stored key is dropped. This undoes the
                    // prefix that Save adds only when panel is one character long: panel "A" and
                    // stored key "APort" give the setting "Port".
                    this[key.Substring(1)] = s;
                }
            }
        }

        public void Save(string name, string panel)
        {
            // Changing the name redirects writes to that profile's path.
            this.Name = name;

            foreach (string key in this)
            {
                if (this[key] != null)
                {
                    Config.Set(ProfilePath + panel + key, this[key]);
                }
            }
        }

        public override string ToString()
        {
            return name;
        }

        public static List<string> GetProfileNames()
        {
            List<string> list = new List<string>();

            try
            {
                string path = System.IO.Path.Combine(Config.RegistryRootPath, "Profiles");

                using RegistryKey rk = Registry.CurrentUser.OpenSubKey(path);
                
                // Each subkey under Profiles is taken as one profile name. A missing Profiles key
                // gives an empty list, and any error is logged and the list is returned as it
                // stands.
                if (rk != null)
                {                    
                    string[] a = rk.GetSubKeyNames();

                    foreach (string s in a)
                    {
                        list.Add(s);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(new Exception("An error occured while trying to get a list of profiles.", ex));
            }

            return list;
        }

        public static bool Delete(string name)
        {            
            bool result = false;

            try
            {
                string path = System.IO.Path.Combine(Config.RegistryRootPath, "Profiles");

                using RegistryKey rk = Registry.CurrentUser.OpenSubKey(path, true);

                if (rk != null)
                {
                    // DeleteSubKey throws when the profile key is missing or has subkeys; the
                    // error is logged and false is returned.
                    rk.DeleteSubKey(name);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(new Exception("Cannot delete a profile: " + name, ex));
            }

            return result;
        }
        
        public static Profile Merge(params Profile[] profiles)
        {
            // The result has a fresh GUID name. Keys are copied in argument order, so for the same
            // key a later profile's value overwrites an earlier one's.
            Profile result = new Profile();

            if (profiles != null && profiles.Length > 0)
            {
                foreach (Profile p in profiles)
                {
                    if (p != null)
                    {
                        foreach (string k in p)
                        {
                            result[k] = p[k];
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Enumerates setting keys, not values; changing the profile during enumeration makes the
        /// dictionary enumerator throw.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return ht.Keys.GetEnumerator();
        }
    }
}
