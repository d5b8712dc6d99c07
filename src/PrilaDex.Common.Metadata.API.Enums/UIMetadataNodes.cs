namespace PrilaDex.Common.Metadata.API.Enums
{
    /// <summary>The kinds of nodes of a form's UI metadata.</summary>
    public enum UIMetadataNodes
    {
        View,
        ViewGroups,
        ViewGroupOpeartions,
        UITab,
        UIGroup,
        UIEvents,
        SubViews,
        ExtensionsUIPostions,
        CustomUIHandlers,
        Decorations,
        GridPanelColumns
    }
}
