using System.Collections.Generic;

namespace PrilaDex.Common.Platform.Scripting.Base.Interfaces.Compiler
{
    /// <summary>
    /// What to compile: the source, the assemblies it refers to, the class that the script is
    /// (namespace and name), the script's version and whether it is compiled for debugging.
    /// </summary>
    public interface ICompilerInstructions
    {
        string Code { get; set; }

        IList<string> AssemblyLocations { get; set; }

        string Namespace { get; set; }

        string ClassName { get; set; }

        int Version { get; set; }

        bool DebugMode { get; set; }
    }
}
