using System.Collections.Concurrent;
using System.Reflection;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Compiler;
using PrilaDex.Common.Platform.Scripting.Compiler.CompilerExtensions;

namespace PrilaDex.Common.Platform.Scripting.Compiler.Compiler
{
    /// <summary>
    /// Keeps the assemblies of the scripts compiled in this process, by the script's class,
    /// namespace, references, version and debug mode, so that a script is compiled once.
    /// </summary>
    public class CachedCompiler
    {
        private readonly CodeDomCompiler compiler;
        private readonly ConcurrentDictionary<string, Assembly> assemblies = new ConcurrentDictionary<string, Assembly>();

        public CachedCompiler(CodeDomCompiler compiler)
        {
            this.compiler = compiler;
        }

        /// <summary>The assembly compiled before for instructions of the same script, or null.</summary>
        public Assembly TryGetCachedAssembly(ICompilerInstructions instructions)
        {
            return assemblies.TryGetValue(Key(instructions), out var assembly) ? assembly : null;
        }

        /// <summary>Compiles the instructions; the assembly is kept for later when <paramref name="addToCache"/>.</summary>
        public Assembly Compile(ICompilerInstructions instructions, bool addToCache)
        {
            Assembly assembly = compiler.Compile(instructions);
            if (addToCache)
            {
                assemblies[Key(instructions)] = assembly;
            }

            return assembly;
        }

        public TScript CompileAndCreateScript<TScript>(ICompilerInstructions instructions, bool addToCache)
        {
            return Compile(instructions, addToCache).CreateObject<TScript>(instructions);
        }

        private static string Key(ICompilerInstructions instructions)
        {
            return string.Join("|", instructions.Namespace, instructions.ClassName, instructions.Version, instructions.DebugMode,
                string.Join(";", instructions.AssemblyLocations ?? new string[0]));
        }
    }
}
