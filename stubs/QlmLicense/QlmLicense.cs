// Stand-in for InteractiveStudios.QlmLicenseLib (QlmLicense): written from LanraFen's calls in
// LicenseMgr. It is a stand-in that ALWAYS REFUSES: whatever key, product, date or setting is
// given, every key's status is "invalid". Nothing here can make a licence check pass.
using System;

namespace InteractiveStudios.QlmLicenseLib
{
    /// <summary>
    /// Licence checker that refuses every key.
    /// </summary>
    public class QlmLicense
    {
        #region Fields

        /// <summary>
        /// The status bit for an invalid key. It is the only status this stand-in ever reports.
        /// </summary>
        private const int StatusInvalid = 8;

        private int _MajorVersion;
        private int _MinorVersion;

        #endregion

        #region Properties

        /// <summary>
        /// Days left in an evaluation period: always 0, since no key is ever accepted.
        /// </summary>
        public int DaysLeft
        {
            get { return 0; }
        }

        /// <summary>
        /// The major version given to DefineProduct.
        /// </summary>
        public int MajorVersion
        {
            get { return _MajorVersion; }
        }

        /// <summary>
        /// The minor version given to DefineProduct.
        /// </summary>
        public int MinorVersion
        {
            get { return _MinorVersion; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Records the product's version. The other arguments are not used: they cannot change the
        /// outcome of a check.
        /// </summary>
        public void DefineProduct(int productId, string productName, int majorVersion, int minorVersion, string encryptionKey, string productGuid)
        {
            _MajorVersion = majorVersion;
            _MinorVersion = minorVersion;
        }

        /// <summary>
        /// "Checks" a key. Every key is refused, so nothing is recorded.
        /// </summary>
        public void ValidateLicense(string licenseKey)
        {
        }

        /// <summary>
        /// The status flags of the last check: always the invalid bit (8) alone.
        /// </summary>
        public int GetStatus()
        {
            return StatusInvalid;
        }

        #endregion
    }
}
