using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services
{
    /// <summary>
    /// Makes the full source of a script from the part the user edits: the usings, the namespace and
    /// the class of the script's builder around its fixed members and the edited body.
    /// </summary>
    public interface IDocumentPreparationService
    {
        string PrepareDocumentCode(ICSharpScriptBuilder scriptBuilder, string editableBody, string usings);
    }
}
