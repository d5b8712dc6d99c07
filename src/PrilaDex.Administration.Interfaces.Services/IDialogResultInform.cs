using System;

namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// A view model or view that tells its dialog the result it closes with.
    /// </summary>
    public interface IDialogResultInform
    {
        event Action<bool?> DialogResultSet;
    }
}
