using System;

namespace PrilaDex.FK.Api.ViewLayer.Interfaces.Services
{
    /// <summary>Opens FK views: an accounting document, the chart of accounts as a picker.</summary>
    public interface IFkNavigator
    {
        void OpenDocument(int yearId, int documentSource, int documentId, int positionId);
        void ChooseAccountFromPlan(object owner, string account, Action<int, string> accountChosen, Action cancelled);
    }
}
