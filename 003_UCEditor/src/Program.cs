/*
 * Starts the editor's main window after installing a handler that shows the message of each
 * UI-thread exception in a message box. When the first argument names an existing .xml or .xz
 * file, matched without regard to case, its full path is saved as the settings Path first.
 */
using System.Windows.Forms;
using System.Threading;
using System;
using UCEditor.Properties;
namespace UCEditor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.ThreadException += Application_ThreadException;
            // With this mode, UI-thread exceptions go to the handler below, which shows their
            // message.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            
            if (args.Length >= 1)
            {
                string name = args[0];
                if (name.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase)
                    || name.EndsWith(".xz", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (System.IO.File.Exists(name))
                    {
                        // The path is saved before FrmUCEditor is constructed. An absent file or
                        // another extension leaves the stored value unchanged.
                        Settings.Default.Path = System.IO.Path.GetFullPath(args[0]);
                        Settings.Default.Save();
                    }
                }
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmUCEditor());
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, "Use case editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
