using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.CodeChecker;

namespace PrilaDex.Common.Platform.Scripting.Compiler.CodeChecker
{
    public class ResultParameters
    {
        public CompilerResults CompilerResult { get; set; }

        /// <summary>The source that was compiled.</summary>
        public string Code { get; set; }
    }

    /// <summary>
    /// The errors of a compilation (warnings left out), each with the line of the compiled source
    /// and the compiler's text; the text of that source line follows the message.
    /// </summary>
    public class Result
    {
        public Result(ResultParameters parameters)
        {
            string[] lines = (parameters.Code ?? string.Empty).Split('\n');
            Errors = parameters.CompilerResult.Errors.Cast<CompilerError>()
                .Where(e => !e.IsWarning)
                .Select(e => (IListItem)new ListItem(e.Line,
                    e.Line > 0 && e.Line <= lines.Length ? e.ErrorText + ": " + lines[e.Line - 1].Trim() : e.ErrorText))
                .ToList();
        }

        public IList<IListItem> Errors { get; }

        private class ListItem : IListItem
        {
            public ListItem(int line, string errorText)
            {
                Line = line;
                ErrorText = errorText;
            }

            public int Line { get; }

            public string ErrorText { get; }
        }
    }
}
