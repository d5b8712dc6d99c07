using System.Collections.Generic;
using System.Linq;

namespace Symfonia.Common.Defs
{
    /// <summary>
    /// The file formats (extensions) that may not be attached, kept in the company's configuration entity
    /// <see cref="ForbiddenFormatsEntity"/> (none until it is set).
    /// </summary>
    public static class FAttachments
    {
        public const string ForbiddenFormatsEntity = "Attachments.ForbiddenFormats";

        private static string Normalize(string format) => (format ?? string.Empty).Trim().TrimStart('.').ToLowerInvariant();

        private static IResult GetForbiddenFormats(out List<string> formats)
        {
            var result = new CResult("FAttachments.GetForbiddenFormats");
            formats = new List<string>();
            if (result.Check(FConfig.DefineEntity(ForbiddenFormatsEntity, new List<string>(), ConfigEntryScope.Company)).Error) return result;
            if (result.Check(FConfig.GetEntityValue(ForbiddenFormatsEntity, ConfigEntryScope.Company, out List<string> read)).Error) return result;
            formats = (read ?? new List<string>()).Select(Normalize).Where(f => f.Length > 0).Distinct().ToList();
            return result;
        }

        /// <summary>Whether a file of the format (".pdf" or "pdf") may be attached.</summary>
        public static IResult CheckIfFormatIsOk(string fileFormat, out bool formatOk)
        {
            var result = new CResult("FAttachments.CheckIfFormatIsOk");
            formatOk = false;
            if (result.Check(GetForbiddenFormats(out List<string> forbidden)).Error) return result;
            formatOk = !forbidden.Contains(Normalize(fileFormat));
            return result;
        }

        /// <summary>The forbidden formats for a message, as ".exe, .bat".</summary>
        public static IResult GetAllForbiddenFormatsAsString(out string forbiddenFormats)
        {
            var result = new CResult("FAttachments.GetAllForbiddenFormatsAsString");
            forbiddenFormats = string.Empty;
            if (result.Check(GetForbiddenFormats(out List<string> forbidden)).Error) return result;
            forbiddenFormats = string.Join(", ", forbidden.Select(f => "." + f));
            return result;
        }
    }
}
