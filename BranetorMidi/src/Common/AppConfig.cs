namespace Branetor.Common
{
    using System;
    using System.IO;

    /// <summary>
    /// The program's own settings: where they are kept, where plug-ins are looked for, and the
    /// profile chosen last.
    /// </summary>
    public static class AppConfig
    {
        public const string RegistryRootPath = "Software\\Branetor";

        public static string PluginBasePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"); }
        }

        public static string DefaultProfileName
        {
            get
            {
                string name = null;
                Config.Get("DefaultProfileName", ref name);
                return name;
            }
            set
            {
                Config.Set("DefaultProfileName", value);
            }
        }
    }
}
