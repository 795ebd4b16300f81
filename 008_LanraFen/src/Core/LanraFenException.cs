using System;

namespace LanraFen.Core
{
    /// <summary>
    /// An error raised by LanraFen's own code, optionally wrapping the exception that caused it and
    /// carrying a numeric error code.
    /// </summary>
    [Serializable]
    public class LanraFenException : Exception
    {
        #region Fields
        private int _Code;
        #endregion

        #region Constructors
        public LanraFenException(string message)
            : base(message)
        {
        }

        public LanraFenException(string message, Exception inner, int code)
            : base(message, inner)
        {
            _Code = code;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The error code given when the exception was made; 0 when none was given.
        /// </summary>
        public int Code
        {
            get { return _Code; }
        }
        #endregion
    }
}
