/*
 * Collects /name:value switches from an argument array into a case-insensitive map, lets values be
 * set, and writes them all back as one argument string in the same form.
 */
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Accountancies.ComponentERP.Implementations
{
    /// <summary>
    /// Named command-line parameters written and read as /name:value (a value with spaces in quotes).
    /// </summary>
    public class CommandLineParameters
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

        public CommandLineParameters(string[] args)
        {
            foreach (var arg in args ?? new string[0])
            {
                if (!arg.StartsWith("/"))
                {
                    continue;
                }

                // Splits at the first colon only: "/Server:host:1433" gives key "Server" and value
                // "host:1433"; a repeated name keeps the last value.
                var separator = arg.IndexOf(':');
                if (separator < 0)
                {
                    values[arg.Substring(1)] = string.Empty;
                }
                else
                {
                    values[arg.Substring(1, separator - 1)] = arg.Substring(separator + 1);
                }
            }
        }

        public void Set(string name, string value)
        {
            values[name] = value ?? string.Empty;
        }

        public override string ToString()
        {
            // Wraps a value that contains a space in quotes, so a value a b comes out as /Name:"a
            // b".
            return string.Join(" ", values.Select(v => "/" + v.Key + ":" + (v.Value.Contains(" ") ? "\"" + v.Value + "\"" : v.Value)));
        }
    }
}
