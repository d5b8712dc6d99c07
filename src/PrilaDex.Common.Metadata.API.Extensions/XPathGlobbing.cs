using System.Text.RegularExpressions;

namespace PrilaDex.Common.Metadata.API.Extensions
{
    /// <summary>Matches data paths against patterns: '*' stands for any part of one element name, '**' for any run of elements.</summary>
    public static class XPathGlobbing
    {
        public static bool Match(string pattern, string xPath)
        {
            if (pattern == null || xPath == null)
                return false;
            var regex = "^" + Regex.Escape(pattern).Replace(@"\*\*", ".*").Replace(@"\*", "[^/]*").Replace(@"\?", "[^/]") + "$";
            return Regex.IsMatch(xPath, regex);
        }
    }
}
