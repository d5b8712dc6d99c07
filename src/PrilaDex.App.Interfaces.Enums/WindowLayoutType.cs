namespace PrilaDex.App.Interfaces.Enums
{
    /// <summary>
    /// How the shell lays out a view that it shows.
    /// </summary>
    public enum WindowLayoutType
    {
        Default,
        Normal,
        General,
        Dialog,
        DialogChildWindow,
        DialogNonModal,
        ContainerPanel,
        Content,
        LightContent,
        Customer,
        Document,
        DocumentTab,
        FlatDocument,
        FixedLocalPageHost,
        Extended,
        Restore,
        Autosize,
        MessageBox,
        SimpleOk,
        PopupDialogWindowAllScreen,
    }
}
