using System;
using Symfonia.MF.Reports.Models.Operation;

namespace Symfonia.MF.Reports.Interface.IServices
{
    /// <summary>Starts and stops the logged worker's work on the chosen operation and workstation.</summary>
    public interface IReportServices
    {
        /// <summary>Resumes the worker's job on the operation, or starts a planned or a new one; null when none starts.</summary>
        StartedJob TryStartOperation();

        void ChangeStateOperation(int orderOperationId);

        void ChangeStateOrder(int orderId);

        PlannedJob IsOperationPlannedForCurrentUser();

        PlannedJob HasOtherUserStartTheOperation();

        PlannedJob HasUserStartTheOperation();

        string GetLastUserOrderNumberForJob();

        decimal GetMakedQuantity(int orderId, int orderOperationId);

        /// <summary>Reports the started job; false with the reason when it cannot be.</summary>
        Tuple<bool, string> StopOperation(bool isCompleted, double goodQuantity, double qtyRotten);

        Tuple<bool, string> CompareGoodQuantityWithPlannedQuantity(double goodQuantity, decimal? makedQuantity);
    }
}
