using System;
using System.Collections.Generic;
using System.Reflection;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Common.Platform.Scripting.CodeIntellisense
{
    /// <summary>
    /// What code completion of a script editor works from: the script's class builder, the usings
    /// as currently typed and the assemblies the script may reference.
    /// </summary>
    public class CSharpCompletion
    {
        private readonly Func<string> _usings;

        public CSharpCompletion(ICSharpScriptBuilder scriptBuilder, Func<string> usings, List<Assembly> references)
        {
            ScriptBuilder = scriptBuilder;
            _usings = usings;
            References = references ?? new List<Assembly>();
        }

        public ICSharpScriptBuilder ScriptBuilder { get; }

        public IReadOnlyList<Assembly> References { get; }

        public string Usings => _usings?.Invoke() ?? string.Empty;
    }
}
