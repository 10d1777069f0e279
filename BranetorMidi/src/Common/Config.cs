namespace Branetor.Common
{
    using System;

    using Microsoft.Win32;

    /// <summary>
    /// String settings under HKEY_CURRENT_USER\RegistryRootPath. A path is a key path and a value
    /// name, split at its last backslash: "Profiles\Default\LWinMidiPort".
    /// </summary>
    public static class Config
    {
        public static string RegistryRootPath { get; set; }

        /// <summary>
        /// A missing key or value leaves value as it was.
        /// </summary>
        public static void Get(string path, ref string value)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath(path)))
            {
                if (key != null && key.GetValue(ValueName(path)) != null)
                {
                    value = key.GetValue(ValueName(path)).ToString();
                }
            }
        }

        public static void Set(string path, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath(path)))
            {
                key.SetValue(ValueName(path), value);
            }
        }

        /// <summary>
        /// The value names under the key; none when the key is missing.
        /// </summary>
        public static string[] GetKeys(string path)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryRootPath + "\\" + path.TrimEnd('\\')))
            {
                return key != null ? key.GetValueNames() : new string[0];
            }
        }

        private static string KeyPath(string path)
        {
            int i = path.LastIndexOf('\\');
            return i < 0 ? RegistryRootPath : RegistryRootPath + "\\" + path.Substring(0, i);
        }

        private static string ValueName(string path)
        {
            return path.Substring(path.LastIndexOf('\\') + 1);
        }
    }
}
