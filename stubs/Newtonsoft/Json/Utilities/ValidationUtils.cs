// Stand-in for Json.NET's own ValidationUtils, which the Newtonsoft.Json package keeps internal.
// It holds only the one method that BsonObjectId calls and is compiled into the library.
using System;

namespace Newtonsoft.Json.Utilities
{
    /// <summary>
    /// Argument checks used by the Json.NET sources kept in this library.
    /// </summary>
    internal static class ValidationUtils
    {
        /// <summary>
        /// Throws ArgumentNullException naming the parameter when the value is null.
        /// </summary>
        public static void ArgumentNotNull(object value, string parameterName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName);
            }
        }
    }
}
