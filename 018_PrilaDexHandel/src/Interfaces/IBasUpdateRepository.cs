/*
 * Declares reading of update records: all of them, those with an id above a given one, and the
 * last id.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces
{
    public interface IBasUpdateRepository
    {
        List<BasUpdateInfo> GetAll();
        List<BasUpdateInfo> GetAllRecordsWithHigherId(int id);
        int GetLastId();
    }
}
