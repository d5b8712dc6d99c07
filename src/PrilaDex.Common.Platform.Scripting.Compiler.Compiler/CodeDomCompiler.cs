using System.CodeDom.Compiler;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Compiler;

namespace PrilaDex.Common.Platform.Scripting.Compiler.Compiler
{
    /// <summary>
    /// Compiles the source of the instructions with the C# compiler of the framework into an
    /// assembly in memory (with debugging information in debug mode); errors throw
    /// CodeDomCompilerException.
    /// </summary>
    public class CodeDomCompiler
    {
        public Assembly Compile(ICompilerInstructions instructions)
        {
            var parameters = new CompilerParameters
            {
                GenerateInMemory = true,
                GenerateExecutable = false,
                IncludeDebugInformation = instructions.DebugMode,
            };
            parameters.ReferencedAssemblies.AddRange(instructions.AssemblyLocations.Where(l => !string.IsNullOrEmpty(l)).Distinct().ToArray());

            using (var provider = new CSharpCodeProvider())
            {
                CompilerResults result = provider.CompileAssemblyFromSource(parameters, instructions.Code);
                if (result.Errors.HasErrors)
                {
                    throw new CodeDomCompilerException(result);
                }

                return result.CompiledAssembly;
            }
        }
    }
}
