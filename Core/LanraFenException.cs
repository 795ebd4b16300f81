using System;

namespace LanraFen.Core
{
    /// <summary>
    /// An error raised by LanraFen's own code, optionally wrapping the exception that caused it.
    /// The callers also pass a numeric error code; nothing reads it back.
    /// </summary>
    [Serializable]
    public class LanraFenException : Exception
    {
        #region Constructors
        public LanraFenException(string message)
            : base(message)
        {
        }

        public LanraFenException(string message, Exception inner, int code)
            : base(message, inner)
        {
        }
        #endregion
    }
}
