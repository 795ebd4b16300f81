// Stand-in for Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy : written from LanraFen's calls.
using System;
using System.Globalization;
using System.IO;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    /// <summary>
    /// Handles an exception by the named policy. Every policy logs the exception to
    /// LanraFen/error.log under the user's local application data folder and asks for no rethrow.
    /// </summary>
    public static class ExceptionPolicy
    {
        #region Fields

        private static readonly object _LogLock = new object();

        #endregion

        #region Methods

        /// <summary>
        /// Appends the date, the policy name and the exception text to the error log.
        /// </summary>
        /// <param name="exceptionToHandle">The exception to log.</param>
        /// <param name="policyName">The policy named by the caller (e.g. "Default Policy").</param>
        /// <returns>false: the caller need not rethrow the exception.</returns>
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            if (exceptionToHandle == null)
                throw new ArgumentNullException("exceptionToHandle");

            string folder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LanraFen");
            string entry = string.Format(CultureInfo.InvariantCulture,
                "{0:yyyy-MM-dd HH:mm:ss} [{1}]{2}{3}{2}{2}",
                DateTime.Now, policyName, Environment.NewLine, exceptionToHandle);

            lock (_LogLock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, "error.log"), entry);
            }
            return false;
        }

        #endregion
    }
}
