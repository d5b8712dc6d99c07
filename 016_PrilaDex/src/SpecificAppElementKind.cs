using System.Collections.Generic;

namespace PrilaDex
{
    /// <summary>
    /// Parts of the UI that have their own presentation definitions.
    /// </summary>
    public enum SpecificAppElementKind
    {
        Transparent,
        NavigationBar,
        NavigationBarOver,
        NavigationBarSelected,
        NavigationBarSelectedOver,
        TitleBar,
        ListColumnHeader,
        StatusBar,
        ControlFace,
        List,
        Border,
        Form,
        Menu,
        MenuLogo,
        Header,
        WizardTitle,
        WizardLogo,
        WizardMain,
        WizardStep,
        Message,
        MessageLogo,
        GroupingTableHeader, // Naglowek Tabeli grupujacej - Nazwa grupy
        GroupingTableRow, // Wiersze tabeli grupujacej pierwsza, druga kolumna
        GroupingTableMargin, // Wiersze tabeli grupujacej trzecia i czwarta kolumna - szara kolumna przy grupowaniu
        // Members below are the names part 005 uses; names for the same part share its value.
        Control = ControlFace,
        GridContainer_GroupHeader = GroupingTableHeader,
        GridContainer_RowsTable = GroupingTableRow,
        GridContainer_GroupMargin = GroupingTableMargin,
        treeview = GroupingTableMargin + 1,
        KindOf_Panel,
        KindOf_DocumentsSystemPluginListForUpdateForm,
        KindOf_DocumentsSystemPluginListForUpdateForm_Title,
        KindOf_DocumentsSystemPluginListForUpdateForm_LogoSecurity,
        KindOf_DocumentsSystemPluginListForUpdateForm_TableLayoutMain,
        MailSettings_Title,
        MailSettings_Panel_Title,
        MailSettings_Panel
    }
}
