/*
 * Maps a chain of job rows into models: a started job maps its planned job, which maps its order
 * operation, and maps its finished job, which maps its own order operation and machine. Each
 * method returns null for a null row, so a navigation that was not loaded ends the chain with null
 * rather than failing. Stored status numbers are cast straight to the enums, so a number with no
 * named member still becomes an enum value without a name.
 */
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Order;

namespace Symfonia.MF.Reports.Models.Mappers
{
    /// <summary>
    /// Turns the rows of operations and jobs into the terminal's models, with the rows linked to them that
    /// were loaded; a missing row gives null.
    /// </summary>
    public static class OperationMapper
    {
        /// <summary>
        /// A null OrderId becomes 0. The order is built inline with only its id, number and status,
        /// so it carries just the default empty operations collection and does not link back to
        /// this operation. The operation row is passed through as is.
        /// </summary>
        public static OrderOperation ToOrderOperation(this ProductionOrderOperation entity) =>
            entity == null ? null : new OrderOperation
            {
                ID = entity.Id,
                OrderId = entity.OrderId ?? 0,
                Order = entity.ProductionOrder == null ? null : new Order.Order
                {
                    ID = entity.ProductionOrder.Id,
                    DocNumber = entity.ProductionOrder.DocNumber,
                    OrderStatus = (OrderStatus)entity.ProductionOrder.OrderStatus
                },
                OperationId = entity.OperationID,
                Operation = entity.ProductionOperation,
                UoM = entity.UoM,
                UnitQTY = entity.UnitQTY,
                OutputQTY = entity.OutputQTY,
                LineComment = entity.LineComment,
                Machine = entity.Machine?.ToMachine(),
                OperationStatus = (OperationStatus)entity.OperationStatus
            };

        /// <summary>
        /// OrderOperation is mapped through the extension method, which accepts a null row.
        /// StartedJob is not set here, so it stays null even when a started job exists.
        /// </summary>
        public static PlannedJob ToPlannedJob(this ProductionOrderPlannedJob entity) =>
            entity == null ? null : new PlannedJob
            {
                Id = entity.Id,
                OperationID = entity.OperationID,
                OrderOperation = entity.OrderOperation.ToOrderOperation(),
                WorkerId = entity.WorkerId,
                MachineID = entity.MachineID,
                JobStatus = (JobStatus)entity.JobStatus,
                DateStart = entity.DateStart,
                DateEnd = entity.DateEnd,
                Description = entity.Description
            };

        /// <summary>
        /// The planned job, with its order operation, and the finished job are each mapped
        /// separately. A started job that has no finished job keeps FinishedJobId null and
        /// FinishedJob null.
        /// </summary>
        public static StartedJob ToStartedJob(this ProductionOrderStartedJob entity) =>
            entity == null ? null : new StartedJob
            {
                Id = entity.Id,
                PlannedJobID = entity.PlannedJobID,
                PlannedJob = entity.PlannedJob.ToPlannedJob(),
                MachineID = entity.MachineID,
                DateStart = entity.DateStart,
                DateEnd = entity.DateEnd,
                FinishedJobId = entity.FinishedJobId,
                FinishedJob = entity.FinishedJob.ToFinishedJob()
            };

        /// <summary>
        /// Machine uses ?. because ToMachine does not check for null itself. The finished job keeps
        /// no link to its planned or started job.
        /// </summary>
        public static FinishedJob ToFinishedJob(this ProductionOrderJob entity) =>
            entity == null ? null : new FinishedJob
            {
                Id = entity.Id,
                OrderOperation = entity.OrderOperation.ToOrderOperation(),
                Machine = entity.Machine?.ToMachine(),
                DateStart = entity.DateStart,
                DateEnd = entity.DateEnd,
                WorkHours = entity.WorkHours,
                QTYMaked = entity.QTYMaked,
                QTYRotten = entity.QTYRotten,
                OperationCompleted = entity.OperationCompleted,
                Comments = entity.Comments
            };
    }
}
