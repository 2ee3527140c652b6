using System;
using System.IO;

namespace SoltaRia.AEM
{
    /// <summary>
    /// Constants 
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Path to apdf console utility
        /// </summary>
        public static String APDF_PATH = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "apdf.exe");

        /// <summary>
        /// Path to apdfinfo console utility.
        /// </summary>
        public static String APDFINFO_PATH = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "apdfinfo.exe");

        /// <summary>
        /// Mobiunpack.dll path.
        /// </summary>
        public static String MOBIUNPACK_PATH = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mobiunpack.dll");

        /// <summary> 
        /// ISBN 13 Regular Expression
        /// </summary>
        public const string REGEX_ISBN13 = @"(978[- ]?\d[- ]?\d[- ]?\d[- ]?\d[- ]?\d[- ]?\d[- ]?\d[- ]?\d[- ]?\d[- ]?\d[- ]?)";
        /// <summary> 
        /// ISBN 10 Regular Expression
        /// </summary>
        public const string REGEX_ISBN10 = @"(\d)[- ]?(\d)[- ]?(\d)[- ]?(\d)[- ]?(\d)[- ]?(\d)[- ]?(\d)[- ]?(\d)[- ]?(\d)[- ]?([0-9xXХ])";
    }
}
