using System;

namespace PrilaDex.Common.Tools
{
    /// <summary>The program version as shown to users (in print headers): major.minor, then the build when it is not 0.</summary>
    public static class VersionHelpers
    {
        public static string GetReadableVersion(Version version)
        {
            if (version == null)
                return string.Empty;
            var text = version.Major + "." + version.Minor;
            return version.Build > 0 ? text + "." + version.Build : text;
        }
    }
}
