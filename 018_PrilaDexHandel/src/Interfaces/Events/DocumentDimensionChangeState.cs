/*
 * Stages of a document dimension change, numbered 0 to 3 in declaration order.
 */
namespace PrilaDex.Handel.Interfaces.Events
{
    public enum DocumentDimensionChangeState
    {
        Started,
        StartEditing,
        StopEditing,
        Completed
    }
}
