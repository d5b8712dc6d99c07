using System;

namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// A view model or view that tells its dialog the result it closes with.
    /// </summary>
    public interface IDialogResultInform
    {
        event Action<bool?> DialogResultSet;
    }
}
