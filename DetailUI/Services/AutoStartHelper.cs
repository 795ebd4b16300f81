using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace LanraFen.DetailUI.Services
{
    /// <summary>
    /// Starts LanraFen when the user logs on, through the program's entry under the current user's
    /// Run key (Mono keeps its own registry, so the entry is kept there too).
    /// </summary>
    public class AutoStartHelper
    {
        #region Private Members

        private const string _RunKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string _ValueName = "LanraFen";
        private static AutoStartHelper _Current = new AutoStartHelper();

        #endregion

        /// <summary>
        /// The one helper of the process.
        /// </summary>
        public static AutoStartHelper Current
        {
            get { return _Current; }
        }

        /// <summary>
        /// True when the Run entry exists. Setting it to true writes the entry with the path of the
        /// running program, false removes it.
        /// </summary>
        public bool EnabledThroughStartupMenu
        {
            get
            {
                using (RegistryKey runKey = Registry.CurrentUser.OpenSubKey(_RunKeyPath))
                {
                    return runKey != null && runKey.GetValue(_ValueName) != null;
                }
            }
            set
            {
                using (RegistryKey runKey = Registry.CurrentUser.CreateSubKey(_RunKeyPath))
                {
                    if (value)
                        runKey.SetValue(_ValueName, "\"" + Application.ExecutablePath + "\"");
                    else
                        runKey.DeleteValue(_ValueName, false);
                }
            }
        }
    }
}
