using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>
    /// One stored programmatic customization of a customizable area (its data XPath): the user's usings, the
    /// code of its functions (the first is the body of the entry method) and the shared code placed beside it in
    /// the generated class. DesignTargetId is the tax number (NIP) of the company the customization was designed
    /// for; empty when it was designed for none in particular.
    /// </summary>
    public class CustomizationDefinition
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string DataXPath { get; set; }

        public bool IsActive { get; set; }

        public string DesignTargetId { get; set; }

        public string UsingsCode { get; set; }

        public string SharedCode { get; set; }

        public List<CustomizationFunction> Functions { get; set; } = new List<CustomizationFunction>();

        /// <summary>
        /// Two tax numbers are the same when their digits are (separators, spaces and a country prefix such as
        /// "PL" ignored); an empty number equals nothing.
        /// </summary>
        public static bool AreNipsEqual(string nip1, string nip2)
        {
            var digits1 = Digits(nip1);
            var digits2 = Digits(nip2);
            return digits1.Length > 0 && digits1 == digits2;
        }

        private static string Digits(string nip) => new string((nip ?? string.Empty).Where(char.IsDigit).ToArray());
    }

    /// <summary>A function of a customization definition: its name and its code.</summary>
    public class CustomizationFunction
    {
        public string Name { get; set; }

        public string Code { get; set; }
    }
}
