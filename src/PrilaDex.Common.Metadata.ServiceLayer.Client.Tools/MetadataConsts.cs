/*
 * Groups string constants into nested static classes so that the engine, the forms and the
 * services refer to the same names without repeating the literals.
 */
namespace PrilaDex.Common.Metadata.ServiceLayer.Client.Tools
{
    /// <summary>Names shared by the engine, the forms and the data-operation services.</summary>
    public static class MetadataConsts
    {
        /// <summary>
        /// OperationParams and OperationsParams are separate classes whose names differ by one
        /// letter. In each of them, every constant's value equals its identifier.
        /// </summary>
        public static class OperationParams
        {
            public const string ActionTypeBuildIn = "BuildIn";
            public const string ActionTypeWithUI = "WithUI";
        }

        public static class OperationsParams
        {
            public const string IsRecordUpToDate = "IsRecordUpToDate";
        }

        public static class ExecuteOperationParams
        {
            public const string EventParams = "EventParams";
            public const string BlockUpdateOnValueChanged = "BlockUpdateOnValueChanged";
        }

        /// <summary>
        /// Being const, these values are copied into the compiled code of the assemblies that use
        /// them, so a changed value only reaches assemblies rebuilt against it.
        /// </summary>
        public static class Operations
        {
            public const string PrepareOperationParameters = "PrepareOperationParameters";
            public const string ChangeVatToPar = "ChangeVatToPar";
            public const string ChangeParToVat = "ChangeParToVat";
            public const string EvictionCommand = "EvictionCommand";
        }

        public static class ReportProcedures
        {
            public const string OnAfterInsert = "OnAfterInsert";
        }

        public static class BuiltinElements
        {
            public const string Form = "Form";
            public const string Toolbar = "Toolbar";
        }
    }
}
