using System;
using System.Collections.Generic;

namespace PrilaDex.Common.Platform.Scripting.CodeEditor.Highlighting
{
    /// <summary>A named set of highlighting rules for one language.</summary>
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    /// <summary>Holds the highlighting definitions of the code editor by language name ("C#").</summary>
    public class HighlightingManager
    {
        private readonly Dictionary<string, IHighlightingDefinition> definitions =
            new Dictionary<string, IHighlightingDefinition>(StringComparer.OrdinalIgnoreCase);

        public static HighlightingManager Instance { get; } = new HighlightingManager();

        private HighlightingManager()
        {
            definitions["C#"] = new HighlightingDefinition("C#");
        }

        /// <summary>The definition registered under <paramref name="name"/>, or null when there is none.</summary>
        public IHighlightingDefinition GetDefinition(string name)
        {
            return name != null && definitions.TryGetValue(name, out var definition) ? definition : null;
        }

        private sealed class HighlightingDefinition : IHighlightingDefinition
        {
            public HighlightingDefinition(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }
    }
}
