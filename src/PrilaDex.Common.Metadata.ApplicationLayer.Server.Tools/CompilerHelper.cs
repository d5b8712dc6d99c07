using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using PrilaDex.Common.Platform.Scripting.Compiler.Compiler;
using PrilaDex.Common.Platform.Scripting.Compiler.Instructions;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>
    /// Compiles the customization code of a customizable area (its data XPath) with the framework's C# compiler.
    /// The assembly built for an area is kept, by the code and references it was built from; when the caller
    /// allows it (useAssembly), the same code is not compiled again but the kept assembly is handed back.
    /// </summary>
    public class CompilerHelper
    {
        private readonly CodeDomCompiler compiler = new CodeDomCompiler();
        private readonly ConcurrentDictionary<string, Tuple<string, Assembly>> assemblies = new ConcurrentDictionary<string, Tuple<string, Assembly>>();

        public CompilerResult Compile(string dataXPath, CompilerInstructions instructions, bool useAssembly)
        {
            var key = dataXPath ?? string.Empty;
            var hash = Hash(instructions);

            if (useAssembly && assemblies.TryGetValue(key, out var kept) && kept.Item1 == hash)
            {
                return new CompilerResult { Assembly = kept.Item2 };
            }

            try
            {
                var assembly = compiler.Compile(instructions);
                assemblies[key] = Tuple.Create(hash, assembly);
                return new CompilerResult { Assembly = assembly };
            }
            catch (CodeDomCompilerException e)
            {
                assemblies.TryRemove(key, out _);
                return new CompilerResult { Error = e.Message };
            }
        }

        private static string Hash(CompilerInstructions instructions)
        {
            var text = (instructions.Code ?? string.Empty) + "\n" + string.Join(";", (instructions.AssemblyLocations ?? new string[0]).OrderBy(l => l, StringComparer.OrdinalIgnoreCase))
                       + "\n" + instructions.DebugMode;
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }
    }
}
