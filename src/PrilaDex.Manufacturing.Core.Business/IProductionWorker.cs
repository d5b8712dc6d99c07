namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// A worker who reports jobs on orders (ProductionWorker, MF.ProductionWorker), as the receipt and
    /// job interfaces refer to him.
    /// </summary>
    public interface IProductionWorker
    {
        int ID { get; set; }

        string Code { get; set; }

        string Name { get; set; }

        decimal HourRate { get; set; }

        IProductionDepartment Department { get; set; }
    }
}
