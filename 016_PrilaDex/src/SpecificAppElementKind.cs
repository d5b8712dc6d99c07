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
        GroupingTableMargin // Wiersze tabeli grupujacej trzecia i czwarta kolumna - szara kolumna przy grupowaniu
    }
}
