/*
 * Declares a job entry against an order. It links an order, worker, order operation and machine,
 * and holds work hours, start and end times, nullable made and rotten quantities, and an
 * OperationCompleted flag. AfterConstruction is its only method.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Helpers;

namespace PrilaDex.Manufacturing.Core.Business
{
    #region ProductionOrderJob

    public interface IProductionOrderJob
    {
        void AfterConstruction();

        int ID { get; set; }

        IProductionOrder Order { get; set; }

        IProductionWorker Worker { get; set; }

        IProductionOrderOperation Operation { get; set; }

        DateTime? OperationDate { get; set; }

        decimal Workhours { get; set; }

        int? UserIDExt { get; set; }

        string UserName { get; set; }

        DateTime DateStart { get; set; }

        DateTime DateEnd { get; set; }

        decimal? QTYMaked { get; set; }

        decimal? QTYRotten { get; set; }

        IProductionMachine Machine { get; set; }

        bool OperationCompleted { get; set; }
    }

    #endregion
}
