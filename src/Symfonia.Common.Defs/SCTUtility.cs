using System;
using System.Globalization;
using System.Reflection;

namespace Symfonia.Common.Defs
{
    /// <summary>Small helpers of the core: result checks, formatting and versions.</summary>
    public static class SCTUtility
    {
        /// <summary>Throws a <see cref="BadResultException"/> when the result holds an error.</summary>
        public static void Verify(IResult result) => CResult.Verify(result);

        /// <summary>string.Format that never throws on a bad pattern: the arguments are appended instead.</summary>
        public static string FormatString(string format, params object[] args)
        {
            if (format == null) return string.Empty;
            try { return string.Format(CultureInfo.CurrentCulture, format, args ?? new object[0]); }
            catch (FormatException) { return format + " " + string.Join(", ", args ?? new object[0]); }
        }

        /// <summary>The version of the core (this assembly), as "major.minor.build.revision".</summary>
        public static string GetCoreVersion() => typeof(SCTUtility).Assembly.GetName().Version.ToString();

        /// <summary>"major.minor.build" of a version text; the text itself when it is no version.</summary>
        public static string GetReadableVersion(string version)
        {
            if (Version.TryParse(version, out Version v))
                return v.Build >= 0 ? $"{v.Major}.{v.Minor}.{v.Build}" : $"{v.Major}.{v.Minor}";
            return version ?? string.Empty;
        }

        public static string GetReadableVersion(Version version) => GetReadableVersion(version?.ToString());
    }

    /// <summary>The date and time the core works with (local time, with the bounds SQL Server stores).</summary>
    public static class SCTDateTime
    {
        public static DateTime Now => DateTime.Now;
        public static DateTime Today => DateTime.Today;
        public static readonly DateTime MinValue = new DateTime(1900, 1, 1);
        public static readonly DateTime MaxValue = new DateTime(9999, 12, 31);
    }
}
