using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using LanraFen.Services.Interface;

namespace LanraFen.Services
{
    /// <summary>
    /// Reports handled exceptions: shows the error with its code and, when the settings ask for it
    /// (LogErrors), appends it to error.log in the settings folder. It needs no CAB, so Main can
    /// use it when the application block itself failed.
    /// </summary>
    public class ExceptionService : IExceptionService
    {
        #region Fields
        /// <summary>
        /// The log file name inside Constants.SnippetConfigFolder.
        /// </summary>
        public const string LogFileName = "error.log";

        private static readonly object _LogLock = new object();
        #endregion

        #region Properties
        /// <summary>
        /// Full path of the error log.
        /// </summary>
        public static string LogFilePath
        {
            get { return LanraFen.Infrastructure.Interface.Constants.Constants.SnippetConfigFolder + LogFileName; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the error with its code and logs it when logging is on.
        /// </summary>
        public void HandleException(Exception ex, int code)
        {
            LogError(ex, code, null);
            MessageBox.Show(string.Format(CultureInfo.CurrentCulture,
                    "An error occurred (error code {0}):{1}{1}{2}", code, Environment.NewLine, ex.Message),
                "LanraFen", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Handles an exception by its level: a fatal one is always logged and the user is told
        /// that the program ends.
        /// </summary>
        public void HandleException(Exception ex, ExceptionLevels level)
        {
            if (level == ExceptionLevels.Fatal)
            {
                _WriteLog(ex, 0, "Fatal error");
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture,
                        "LanraFen has to close because of an error:{0}{0}{1}", Environment.NewLine, ex.Message),
                    "LanraFen", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Application.Exit();
            }
            else
            {
                HandleException(ex, 0);
            }
        }

        /// <summary>
        /// Only logs (when logging is on); nothing is shown.
        /// </summary>
        public void LogError(Exception ex, int code, string message)
        {
            if (new ConfigurationService().GetConfiguration().LogErrors)
                _WriteLog(ex, code, message);
        }

        private static void _WriteLog(Exception ex, int code, string message)
        {
            string entry = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}{4}{3}{3}",
                DateTime.Now, code, message, Environment.NewLine, ex);
            lock (_LogLock)
            {
                Directory.CreateDirectory(LanraFen.Infrastructure.Interface.Constants.Constants.SnippetConfigFolder);
                System.IO.File.AppendAllText(LogFilePath, entry);
            }
        }
        #endregion
    }
}
