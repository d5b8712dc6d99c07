using System;

namespace PrilaDex.FK.Api.ViewLayer.Interfaces.Services
{
    /// <summary>
    /// Stand-in for the accounting program's (FK) own views: its documents and its chart of accounts
    /// open in that program, which is not part of this one, so each request says so.
    /// </summary>
    public class FkNavigator : IFkNavigator
    {
        public void OpenDocument(int yearId, int documentSource, int documentId, int positionId) =>
            throw new NotSupportedException("Dokumenty księgowe otwiera program finansowo-księgowy, którego tu nie ma.");

        public void ChooseAccountFromPlan(object owner, string account, Action<int, string> accountChosen, Action cancelled) =>
            throw new NotSupportedException("Plan kont otwiera program finansowo-księgowy, którego tu nie ma.");
    }
}
