// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// Kind of a change-history detail row (ChangeHistoryDetail.DetailType): the complete state
    /// before the change (the initial state a preview starts from) or the changes made.
    /// </summary>
    public enum ChangeHistoryDetailType : short
    {
        Complete = 1,
        InitialState = Complete,
        Changes = 2,
        ChangesState = Changes
    }
}
