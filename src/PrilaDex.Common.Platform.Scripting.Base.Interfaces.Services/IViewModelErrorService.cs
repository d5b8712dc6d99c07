using System.Collections.Generic;
using System.Windows.Input;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.CodeChecker;

namespace PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services
{
    /// <summary>A script view model that checks its script and keeps the compiler's errors (null when there are none).</summary>
    public interface IViewModelErrorService
    {
        IList<IListItem> Errors { get; set; }

        ICommand CheckErrorsCommand { get; }
    }
}
