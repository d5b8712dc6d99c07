using System.Collections.Generic;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Handel.Interfaces;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// A plain stand-in for the trade program's change log, which BasUpdateService polls: the trade program (the host
    /// that runs these parts, not here) writes it, with the changes of each of its terminals and those the forms hand
    /// it (their QueryBasUpdate lists); the program only reads it, and no file of the first commit names its table.
    /// Without the trade program the log holds no change.
    /// </summary>
    public class BasUpdateRepository : IBasUpdateRepository
    {
        public List<BasUpdateInfo> GetAll() => new List<BasUpdateInfo>();

        public List<BasUpdateInfo> GetAllRecordsWithHigherId(int id) => new List<BasUpdateInfo>();

        public int GetLastId() => 0;
    }
}
