using System.Collections.ObjectModel;
using System.Reflection;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services
{
    /// <summary>A script view model with the builder of its script class and the assemblies the script may use.</summary>
    public interface IViewModelScriptBuilder
    {
        ICSharpScriptBuilder ScriptBuilder { get; }

        ObservableCollection<Assembly> References { get; }
    }
}
