using System;
using System.CodeDom.Compiler;
using System.Linq;

namespace PrilaDex.Common.Platform.Scripting.Compiler.Compiler
{
    /// <summary>
    /// The compiler found errors in the source; Result holds them.
    /// </summary>
    public class CodeDomCompilerException : Exception
    {
        public CodeDomCompilerException(CompilerResults result)
            : base(string.Join(Environment.NewLine, result.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => $"({e.Line}) {e.ErrorText}")))
        {
            Result = result;
        }

        public CompilerResults Result { get; }
    }
}
