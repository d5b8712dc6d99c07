using System;
using Symfonia.MF.Reports.Models.Operation;

namespace PrilaDex.Reports.Services.Interfaces
{
    public interface IReportServices
    {
        /// <summary>
        /// Metoda w rozpoczyna zadanie zaplanowane. Pobiera je z połączenia do bazy.
        /// </summary>
        StartedJob TryStartOperation();
        /// <summary>
        /// The first item tells whether stopping succeeded; the string carries the message for the
        /// worker.
        /// </summary>
        Tuple<bool,string> StopOperation(bool isCompleted, double goodQuantity, double qtyRotten);
        /// <summary>
        /// Returns the planned job the user has started.
        /// </summary>
        PlannedJob HasUserStartTheOperation();
        string GetLastUserOrderNumberForJob();
    }
}
