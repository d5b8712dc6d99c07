/*
 * Lists the kinds of window a metadata form can be opened in.
 */
namespace PrilaDex.Common.Metadata.API.Enums
{
    /// <summary>The kind of window a metadata form is shown in.</summary>
    public enum WindowType
    {
        /// <summary>
        /// No member has an explicit value, so each is numbered by its position, from Default at 0
        /// to Document at 22.
        /// </summary>
        Default,
        Normal,
        Modal,
        Window,
        ModalDialog,
        ModalWindow,
        ModalWithButtons,
        ModelessDialog,
        Dialog,
        SinglePageDialog,
        PopupWindow,
        AlwaysOnTop,
        AppWindow,
        MainWindow,
        TabWindow,
        View,
        FlatWindow,
        FormWindow,
        CustomWindow,
        MetadataWindow,
        LayoutControlWindow,
        DevExpress,
        Document
    }
}
