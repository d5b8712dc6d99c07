using System.Collections.Generic;

namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    /// <summary>
    /// A functionality of a module as its licence gives it: whether it is available and its values
    /// (limits ...).
    /// </summary>
    public class ModuleFunctionality
    {
        public string ModuleCode { get; set; }

        public string Name { get; set; }

        public bool Available { get; set; }

        public IDictionary<string, string> Values { get; set; } = new Dictionary<string, string>();

        public bool IsAvailable() => Available;

        /// <summary>The value of the name as a whole number; null when it is missing or not a number.</summary>
        public int? GetIntValueInt(string name)
        {
            return Values != null && Values.TryGetValue(name, out var text) && int.TryParse(text, out var value) ? value : (int?)null;
        }
    }
}
