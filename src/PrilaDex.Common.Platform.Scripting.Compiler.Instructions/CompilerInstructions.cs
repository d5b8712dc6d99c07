/*
 * Settable data for CodeDomCompiler and CachedCompiler: source, referenced assembly paths, the
 * namespace and class of the script type, and a version and debug flag that enter the cache key.
 */
using System.Collections.Generic;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Compiler;

namespace PrilaDex.Common.Platform.Scripting.Compiler.Instructions
{
    public class CompilerInstructions : ICompilerInstructions
    {
        public string Code { get; set; }

        public IList<string> AssemblyLocations { get; set; } = new List<string>();

        public string Namespace { get; set; }

        public string ClassName { get; set; }

        public int Version { get; set; }

        public bool DebugMode { get; set; }
    }
}
