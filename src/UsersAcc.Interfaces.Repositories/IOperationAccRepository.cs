using Accountancies.BusinessServices.Enums;

namespace UsersAcc.Interfaces.Repositories
{
    /// <summary>The operations that permissions are given for, by product line.</summary>
    public interface IOperationAccRepository
    {
        /// <summary>The operation with the symbol in the product line; null when there is none.</summary>
        OperationAcc GetOperationBySymbol(string symbol, ModuleProductLineEnum productLine);
    }

    /// <summary>An operation that permissions are given for.</summary>
    public class OperationAcc
    {
        public int Id { get; set; }

        public string Symbol { get; set; }

        public ModuleProductLineEnum ProductLine { get; set; }
    }
}
