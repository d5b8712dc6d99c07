using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>
    /// A user's customization of one area (a data XPath): its name, the usings its code needs, its
    /// functions' code and the company (tax id) it was designed for, if any.
    /// </summary>
    public class CustomizationDefinition
    {
        public string Name { get; set; }

        /// <summary>The tax id (NIP) of the company the definition was designed for; empty when any.</summary>
        public string DesignTargetId { get; set; }

        /// <summary>The using lines the definition's code adds.</summary>
        public string UsingsCode { get; set; }

        public List<CustomizationFunction> Functions { get; set; } = new List<CustomizationFunction>();

        /// <summary>
        /// Two tax ids are the same when their digits are (separators, spaces and a country prefix
        /// aside); an empty one matches nothing.
        /// </summary>
        public static bool AreNipsEqual(string nip1, string nip2)
        {
            string Digits(string nip) => new string((nip ?? string.Empty).Where(char.IsDigit).ToArray());
            var first = Digits(nip1);
            return first.Length > 0 && string.Equals(first, Digits(nip2), StringComparison.Ordinal);
        }
    }

    /// <summary>One function of a customization: its name and code.</summary>
    public class CustomizationFunction
    {
        public string Name { get; set; }

        public string Code { get; set; }
    }
}
