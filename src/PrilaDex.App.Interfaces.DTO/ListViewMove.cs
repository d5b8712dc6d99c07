/*
 * The move a list navigation client passes to ChangePosition with a row id.
 */
namespace PrilaDex.App.Interfaces.DTO
{
    public enum ListViewMove
    {
        First,
        Last,
        Next,
        Previous,
    }
}
