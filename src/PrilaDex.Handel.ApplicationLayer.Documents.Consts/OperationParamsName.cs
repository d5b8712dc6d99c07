// Part of the trade application layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    /// <summary>
    /// Names of the operation parameters that document operations read (by nameof); for example
    /// the advance invoice passes NotSetPaymentRegistersOnNewDoc = true.
    /// </summary>
    public enum OperationParamsName
    {
        NotSetPaymentRegistersOnNewDoc
    }
}
