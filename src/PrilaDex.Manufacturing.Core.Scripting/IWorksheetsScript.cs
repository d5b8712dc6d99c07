using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    /// <summary>
    /// Work cards window script (template: ProductionWorksheetsScriptBuilder): frmWorksheets calls
    /// FormLoaded when it opens and FormClosed when it closes.
    /// </summary>
    public interface IWorksheetsScript : IScript
    {
        void FormLoaded(object form);
        void FormClosed(object form);
    }
}
