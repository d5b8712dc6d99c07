using System;
using System.Reflection;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Compiler;

namespace PrilaDex.Common.Platform.Scripting.Compiler.CompilerExtensions
{
    public static class AssemblyExtensions
    {
        /// <summary>A new object of the script class that the instructions name (namespace and class).</summary>
        public static TScript CreateObject<TScript>(this Assembly assembly, ICompilerInstructions instructions)
        {
            string typeName = string.IsNullOrEmpty(instructions.Namespace) ? instructions.ClassName : instructions.Namespace + "." + instructions.ClassName;
            Type type = assembly.GetType(typeName, true);
            return (TScript)Activator.CreateInstance(type);
        }
    }
}
