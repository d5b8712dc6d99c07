namespace PrilaDex.App.Interfaces.Enums
{
    /// <summary>
    /// How a card index opened for a link hands its rows to the client; a form's own link type
    /// counts on from ALL_BASE + 1.
    /// </summary>
    public enum LinkType
    {
        ChangeCardIndex,
        Contractor,
        DataProvider,
        DirectLink,
        LinkParent,
        MultiLink,
        MultipleSelectedForward,
        SelectedRows,
        SingleLink,
        UnKnown,
        UseSelectedRows,

        /// <summary>The last of the base link types.</summary>
        ALL_BASE = UseSelectedRows,

        Multi = MultiLink,
    }
}
