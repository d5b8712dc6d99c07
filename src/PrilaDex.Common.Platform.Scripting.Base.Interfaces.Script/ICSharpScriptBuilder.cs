using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using System.Collections.Generic;
using System;

namespace PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script
{
    public interface ICSharpScriptBuilder
    {
        string GetDefaultUsings();
        int Version { get; set; }
        string Usings { get; set; }
        string EditableBody { get; set; }
        string GetReadonlyBody();
        string GetClassName();

        /// <summary>The namespace of the generated class.</summary>
        string GetNamespace();

        /// <summary>The interfaces that the generated class implements (comma-separated full names).</summary>
        string GetInterfaces();
        string GetDefaultEditableBody();
    }
}
