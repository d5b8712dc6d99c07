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
        string GetDefaultEditableBody();
    }
}
