namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    /// <summary>
    /// Joins a functionality of a module's licence to the operation whose permission it gives.
    /// </summary>
    public class FunctionalityPermission
    {
        public FunctionalityPermission(string moduleCode, string functionalityCode, string operationId)
        {
            ModuleCode = moduleCode;
            FunctionalityCode = functionalityCode;
            OperationId = operationId;
        }

        public string ModuleCode { get; }

        public string FunctionalityCode { get; }

        public string OperationId { get; }
    }
}
