using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Symfonia.MF.Reports.Common.Language
{
    /// <summary>
    /// A group of texts of the terminal, each a property named by its key. The texts of the chosen language
    /// are loaded into <see cref="Texts"/>; a key that has no text there shows as the key itself.
    /// </summary>
    public abstract class LanguageManagerBase
    {
        public IDictionary<string, string> Texts { get; } = new Dictionary<string, string>();

        protected string Get([CallerMemberName] string key = null) => Texts.TryGetValue(key, out var text) ? text : key;
    }
}
