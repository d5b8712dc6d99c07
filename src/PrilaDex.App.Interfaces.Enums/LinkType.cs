namespace PrilaDex.App.Interfaces.Enums
{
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
    }
}
