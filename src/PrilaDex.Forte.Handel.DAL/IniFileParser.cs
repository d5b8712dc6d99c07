// Part of the legacy (Forte) trade layer (PrilaDex.Forte.*) that no part of the first commit holds;
// written from its caller (AmBasicDocumentService reads the host program's ini file).
using System;
using System.IO;
using System.Text;

namespace PrilaDex.Forte.Handel.DAL
{
    /// <summary>
    /// Reads values of a Windows ini file ("[Section]" headers, "key=value" lines, ';' comments). Section and
    /// key names are compared without regard to case; a missing file, section or key gives null.
    /// </summary>
    public class IniFileParser
    {
        private readonly string path;

        public IniFileParser(string path)
        {
            this.path = path;
        }

        public string Read(string key, string section)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }

            string currentSection = null;
            foreach (var rawLine in File.ReadAllLines(path, Encoding.Default))
            {
                var line = rawLine.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                {
                    continue;
                }

                if (line[0] == '[' && line[line.Length - 1] == ']')
                {
                    currentSection = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }

                int eq = line.IndexOf('=');
                if (eq <= 0 || !string.Equals(currentSection, section, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                if (string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(eq + 1).Trim();
                }
            }

            return null;
        }
    }
}
