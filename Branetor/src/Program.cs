using System;
using System.Windows.Forms;
using Branetor.Common;
using Branetor.Forms;

namespace Branetor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The registry root must be set before any settings are read, and that includes the
            // ones read when MainForm is created.
            Config.RegistryRootPath = AppConfig.RegistryRootPath;

            // Add the event handler for handling non-UI thread exceptions to the event.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // Add the event handler for handling UI thread exceptions to the event. 
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            StartProcess();
        }

        private static void StartProcess()
        {
            Application.Run(new MainForm());
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may not be an Exception, in which case the cast passes null to the
            // logger.
            Logger.Log(e.ExceptionObject as Exception, LogLevels.Fatal);
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Handling this event logs the exception and keeps the standard Windows Forms
            // exception dialog from appearing.
            Logger.Log(e.Exception, LogLevels.Fatal);
        }
    }
}
