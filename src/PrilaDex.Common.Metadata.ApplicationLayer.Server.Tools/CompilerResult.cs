using System.Reflection;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>The outcome of compiling customization code: the assembly, or the compiler's error text.</summary>
    public class CompilerResult
    {
        public Assembly Assembly { get; set; }

        public string Error { get; set; }

        public bool HasErrors => !string.IsNullOrEmpty(Error);
    }
}
