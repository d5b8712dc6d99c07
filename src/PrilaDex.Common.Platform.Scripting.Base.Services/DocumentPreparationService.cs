using System.Text;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services;

namespace PrilaDex.Common.Platform.Scripting.Base.Services
{
    /// <summary>
    /// Puts a script together: usings, then the builder's namespace with its class (implementing the
    /// builder's interfaces), holding the fixed (read-only) members and then the edited body.
    /// </summary>
    public class DocumentPreparationService : IDocumentPreparationService
    {
        public string PrepareDocumentCode(ICSharpScriptBuilder scriptBuilder, string editableBody, string usings)
        {
            string interfaces = scriptBuilder.GetInterfaces();
            var code = new StringBuilder();
            code.AppendLine(usings);
            code.AppendLine();
            code.AppendLine("namespace " + scriptBuilder.GetNamespace());
            code.AppendLine("{");
            code.AppendLine("public class " + scriptBuilder.GetClassName() + (string.IsNullOrEmpty(interfaces) ? string.Empty : " : " + interfaces));
            code.AppendLine("{");
            code.AppendLine(scriptBuilder.GetReadonlyBody());
            code.AppendLine(editableBody);
            code.AppendLine("}");
            code.AppendLine("}");
            return code.ToString();
        }
    }
}
