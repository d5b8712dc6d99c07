using System;
using System.Collections.Generic;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Handel.Interfaces;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// A plain stand-in for the change log of the company database that BasUpdateService polls (the data change
    /// notifications of all the programs working on the company): no file of the first commit names its table or
    /// procedure, so each request says so.
    /// </summary>
    public class BasUpdateRepository : IBasUpdateRepository
    {
        public List<BasUpdateInfo> GetAll() => throw NotHere();

        public List<BasUpdateInfo> GetAllRecordsWithHigherId(int id) => throw NotHere();

        public int GetLastId() => throw NotHere();

        private static NotSupportedException NotHere() =>
            new NotSupportedException("Dziennik zmian bazy firmy (BAS) nie jest tu opisany: nie ma go w tym programie.");
    }
}
