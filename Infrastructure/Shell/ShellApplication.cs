/*
 * Starts the single-instance smart-client shell. A named system mutex decides whether this process
 * runs or only signals the one already running. The stored license key is checked and may be
 * re-entered through the about box. The shell then runs with exception handlers attached. A window
 * message registered under a fixed name lets a second process reach the first without knowing its
 * window handle.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using LanraFen.Core;
using LanraFen.UI;
using LanraFen.UI.Dialogs;
using LanraFen.Services;
using LanraFen.Services.Interface;
using LanraFen.Infrastructure.Shell.Constants;
using LanraFen.Infrastructure.Library;
using LanraFen.Infrastructure.Library.Services;

namespace LanraFen.Infrastructure.Shell
{
    class ShellApplication : SmartClientApplication<WorkItem, LanraFenShell, SplashScreen>
    {
        /// <summary>
        /// Created owned by this process when the name is new; if another process already holds it,
        /// ownership is not granted and WaitOne in Main fails.
        /// </summary>
        private static Mutex mutex = new Mutex(true, "LanraFen");

        #region Methods

        [STAThread]
        static void Main()
        {
            // With a zero timeout a second instance never waits and goes straight to the broadcast
            // branch.
            if (mutex.WaitOne(TimeSpan.Zero, true))
            {
                Application.SetCompatibleTextRenderingDefault(false);

                // Load the config outside the Main app loop
                // Load the license and check the value
                ConfigurationService svc = new ConfigurationService();
                SnipItConfig config = svc.GetConfiguration();
                LicenseMgr license = new LicenseMgr(config.LicenseKey);

                // If the user hits cancel quit the app
                if (license.Status == LicenseStatus.Invalid || license.Status == LicenseStatus.DemoExpired)
                {
                    AboutBox box = new AboutBox(config);

                    if (box.ShowDialog() !=  DialogResult.Cancel)
                    {
                        // The dialog was given this same config object and the key is read from it
                        // again, so a key changed there is validated here; only a key that passes
                        // is saved.
                        license = new LicenseMgr(config.LicenseKey);

                        if (license.Status == LicenseStatus.Invalid || license.Status == LicenseStatus.DemoExpired)
                        {
                            return;
                        }
                        else
                        {
                            svc.SaveConfiguration(config);
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                RunInReleaseMode();

                // Released only after the shell's message loop ends, so the instance stays single
                // for the whole run.
                mutex.ReleaseMutex();
            }
            else
            {
                // send our Win32 message to make the currently running instance
                // jump on top of all the other windows
                NativeMethods.PostMessage(
                    (IntPtr)NativeMethods.HWND_BROADCAST,
                    NativeMethods.WM_SHOWLANRAFEN,
                    IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Runs the shell with no unhandled-exception hook and no catch, so errors propagate out of
        /// Main.
        /// </summary>
        private static void RunInDebugMode()
        {
            ShellApplication cab = new ShellApplication();
            cab.Run();
        }

        private static void RunInReleaseMode()
        {
            // Hooked before Run so exceptions escaping on any thread reach HandleException;
            // exceptions thrown on the Run path itself are caught below and passed to
            // ExceptionService as Fatal.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(AppDomainUnhandledException);
            try
            {
                ShellApplication cab = new ShellApplication();
                cab.Run();
            }
            catch (Exception ex)
            {
                 ExceptionService svc = new ExceptionService();
                 svc.HandleException(ex, ExceptionLevels.Fatal);
            }
        }

        protected override void AfterShellCreated()
        {
            base.AfterShellCreated();
        }

        /// <summary>
        /// The shell form is initialized before the base start sequence runs.
        /// </summary>
        protected override void Start()
        {
            Shell.Initialize();
            base.Start();
        }
        private static void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; the cast then yields null, which
            // HandleException ignores.
            HandleException(e.ExceptionObject as Exception);
        }

        private static void HandleException(Exception ex)
        {
            if (ex == null)
                return;

            // Applies the Enterprise Library exception policy named Default Policy, then tells the
            // user and exits the message loop.
            ExceptionPolicy.HandleException(ex, "Default Policy");

            MessageBox.Show("An unhandled exception occurred, and the application is terminating. For more information, see your Application event log.");
            Application.Exit();
        }
        #endregion
    }

    internal class NativeMethods
    {
        // API declarations

        // A message posted to HWND_BROADCAST reaches all top level windows
        // without blocking the sender.
        public const int HWND_BROADCAST = 65535;

        [DllImport("user32", SetLastError = false)]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        [DllImport("user32", EntryPoint = "RegisterWindowMessage")]
        public static extern int RegisterWindowMessage(string message);
        /// <summary>
        /// RegisterWindowMessage returns the same id in every process for the same string, so both
        /// instances agree on this message without sharing a constant.
        /// </summary>
        public static readonly int WM_SHOWLANRAFEN = RegisterWindowMessage("WM_SHOWLANRAFEN");
    }
}
