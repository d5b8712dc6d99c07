namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    /// <summary>Step from a document's year to the target year (added to the year id).</summary>
    public enum YearIterator : short
    {
        MoveToPreviousYear = -1,
        StayInCurrentYear = 0,
        MoveToNextYear = 1
    }
}
