// Stand-in for Microsoft.Practices.CompositeUI.Utility (Composite UI Application Block): written from LanraFen's calls
// (the namespace is imported; the stand-in's own argument checks live here).
using System;

namespace Microsoft.Practices.CompositeUI.Utility
{
    /// <summary>
    /// Argument checks.
    /// </summary>
    public static class Guard
    {
        public static void ArgumentNotNull(object argumentValue, string argumentName)
        {
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        public static void ArgumentNotNullOrEmptyString(string argumentValue, string argumentName)
        {
            if (string.IsNullOrEmpty(argumentValue))
            {
                throw new ArgumentException("The value must not be empty.", argumentName);
            }
        }
    }
}
