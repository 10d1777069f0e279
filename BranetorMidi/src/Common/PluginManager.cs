namespace Branetor.Common
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Threading;

    /// <summary>
    /// A plug-in class found in a DLL.
    /// </summary>
    public class Plugin<T> where T : class
    {
        public Plugin(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }

        public T CreateInstance()
        {
            return Activator.CreateInstance(Type) as T;
        }
    }

    /// <summary>
    /// Finds the public classes implementing T in the DLLs of PluginBasePath, on a worker, and
    /// raises PluginFound for each on the thread that created the manager.
    /// </summary>
    public class PluginManager<T> where T : class
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private FileSystemWatcher watcher;

        public event EventHandler<EventArgs<Plugin<T>>> PluginFound;

        public string PluginBasePath { get; set; }

        public Logger Logger { get; set; }

        /// <summary>
        /// While set, DLLs dropped into the folder later are loaded too.
        /// </summary>
        public bool AutoLoad
        {
            get
            {
                return watcher != null;
            }
            set
            {
                if (watcher != null)
                {
                    watcher.Dispose();
                    watcher = null;
                }
                if (value)
                {
                    Directory.CreateDirectory(PluginBasePath);
                    watcher = new FileSystemWatcher(PluginBasePath, "*.dll");
                    watcher.Created += delegate(object sender, FileSystemEventArgs e) { LoadPlugin(e.FullPath); };
                    watcher.EnableRaisingEvents = true;
                }
            }
        }

        public void LoadPluginsAsync()
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                if (Directory.Exists(PluginBasePath))
                {
                    foreach (string file in Directory.GetFiles(PluginBasePath, "*.dll"))
                    {
                        LoadPlugin(file);
                    }
                }
            });
        }

        /// <summary>
        /// A DLL that cannot be loaded is logged and skipped. A file just dropped may still be
        /// being written, so reading it is tried again for a while.
        /// </summary>
        private void LoadPlugin(string file)
        {
            try
            {
                byte[] image = null;
                for (int attempt = 0; image == null; attempt++)
                {
                    try
                    {
                        image = File.ReadAllBytes(file);
                        Assembly assembly = Assembly.Load(image);
                        foreach (Type type in assembly.GetExportedTypes())
                        {
                            if (type.IsClass && !type.IsAbstract && typeof(T).IsAssignableFrom(type))
                            {
                                OnPluginFound(new Plugin<T>(type));
                            }
                        }
                    }
                    catch (Exception ex) when ((ex is IOException || ex is BadImageFormatException) && attempt < 20)
                    {
                        image = null;
                        Thread.Sleep(100);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(new Exception("Cannot load the plug-in " + file, ex));
            }
        }

        private void OnPluginFound(Plugin<T> plugin)
        {
            SendOrPostCallback raise = delegate
            {
                if (PluginFound != null)
                {
                    PluginFound(this, new EventArgs<Plugin<T>>(plugin));
                }
            };
            if (context != null)
            {
                context.Post(raise, null);
            }
            else
            {
                raise(null);
            }
        }
    }
}
