/*
 * Validates a license key once, in the constructor, through the QLM library and reduces its
 * bit-flag status to one LicenseStatus value and a Valid flag. Later calls only read that stored
 * result, apart from DaysLeft and the version properties, which read the library object live.
 */
using System;
using InteractiveStudios.QlmLicenseLib;

namespace LanraFen.Infrastructure.Library.Services
{
    public class LicenseMgr
    {
        #region Fields

        /// <summary>
        /// Flag bits of the value returned by GetStatus; several may be set together, so they are
        /// tested with IsTrue rather than by equality.
        /// </summary>
        private const int StatusPermanent = 2;
        private const int StatusDemo = 4;
        private const int StatusInvalid = 8;
        private const int StatusInvalidProduct = 16;
        private const int StatusUnsupportedVersion = 32;
        private const int StatusDemoExpired = 64;
        private const int StatusSecurityError = 128;
        private const int StatusClockRollback = 256;

        QlmLicense license = new QlmLicense();
        bool valid;
        LicenseStatus status;

        #endregion

        #region Properties

        public bool Valid
        {
            get { return valid; }
            set { valid = value; }
        }
        public int DaysLeft
        {
            get { return license.DaysLeft; }
        }
        public int MajorVersion
        {
            get { return license.MajorVersion; }
        }
        public int MinorVersion
        {
            get { return license.MinorVersion; }
        }
        public LicenseStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Permanent and any unlisted status give an empty string; Demo shows the library's current
        /// DaysLeft.
        /// </summary>
        public string GetMessage()
        {
            switch (Status)
            {
                case LicenseStatus.Invalid:
                    return "The Current License Key is Invalid.";
                case LicenseStatus.DemoExpired:
                    return "The Evaluation Period has Expired.";
                case LicenseStatus.Demo:
                    return String.Format("{0} Days Left in Evaluation Period", DaysLeft);
                case LicenseStatus.Permanent:
                    return "";
            }
            return "";
        }

        /// <summary>
        /// True when all bits of either argument lie within the other's. For 6 and 4, 6 &amp; 4 = 4
        /// equals the second value, so true; for 6 and 8 the result 0 matches neither, so false. A
        /// status of 0 matches every flag.
        /// </summary>
        private bool IsTrue(int nVal1, int nVal2)
        {
            if (((nVal1 & nVal2) == nVal1) || ((nVal1 & nVal2) == nVal2))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Constructors

        public LicenseMgr(string licenseKey)
        {
            license.DefineProduct(1, "LanraFen", 1, 0, "YOUR_LICENSE_ENCRYPTION_KEY", "YOUR_PRODUCT_GUID");

            bool valid = false;

            license.ValidateLicense(licenseKey);

            int n = (int)license.GetStatus();

            // Any error flag makes the license Invalid before Demo or Permanent is checked, so a
            // status of 258 (Permanent plus ClockRollback) ends up Invalid.
            if (IsTrue(n, StatusInvalid) ||
                IsTrue(n, StatusInvalidProduct) ||
                IsTrue(n, StatusUnsupportedVersion) ||
                IsTrue(n, StatusClockRollback) ||
                IsTrue(n, StatusSecurityError))
            {
                valid = false;
                Status = LicenseStatus.Invalid;
            }
            else if (IsTrue(n, StatusDemo))
            {
                if (IsTrue(n, StatusDemoExpired))
                {
                    Status = LicenseStatus.DemoExpired;
                    valid = false;
                }
                else
                {
                    Status = LicenseStatus.Demo;
                    valid = true;
                }
            }
            else if (IsTrue(n, StatusPermanent))
            {
                Status = LicenseStatus.Permanent;
                valid = true;
            }

            // If no branch matched, Status keeps its default value, Demo, while Valid stays false.
            this.Valid = valid;
        }

        #endregion
    }
}
