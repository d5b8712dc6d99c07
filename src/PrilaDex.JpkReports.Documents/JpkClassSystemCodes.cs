using System.Collections.Generic;

namespace PrilaDex.JpkReports.Documents
{
    /// <summary>
    /// System codes of the JPK files that have a report class of their own (JPK_V7M and JPK_V7K make a
    /// JpkVat7Report); a file of any other code is kept as a plain JPK report.
    /// </summary>
    public static class JpkClassSystemCodes
    {
        public const string JpkV7M = "JPK_V7M";
        public const string JpkV7K = "JPK_V7K";

        public static IEnumerable<string> AllCodes { get; } = new[] { JpkV7M, JpkV7K };
    }
}
