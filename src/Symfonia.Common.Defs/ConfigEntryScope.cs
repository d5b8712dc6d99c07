namespace Symfonia.Common.Defs
{
    /// <summary>Where a configuration entity lives and for whom it holds.</summary>
    public enum ConfigEntryScope
    {
        /// <summary>The logged user, on this computer.</summary>
        User,
        /// <summary>Every user of the application on this computer.</summary>
        App,
        /// <summary>The module that defines it, on this computer.</summary>
        Module,
        /// <summary>Local when defined locally, else the database.</summary>
        GlobalOrLocal,
        /// <summary>The open company database, for every user.</summary>
        Database,
        /// <summary>The open company, for every user.</summary>
        Company,
        /// <summary>The logged user, in the company database.</summary>
        PERSON
    }

    /// <summary>The product line whose configuration the application runs with.</summary>
    public enum EConfigurationProductLine
    {
        Symfonia,
        Symfonia2015,
        Classic,
        Start,
        Small,
        Office,
        Enterprise,
        eaPremium,
        ERPAndHR,
        ERPXL,
        ERP_XL,
        XLAddOn,
        FK,
        Finanse,
        FinManager,
        Accounting,
        Ksiegi,
        Trade,
        DocumentsPro,
        EOD,
        EDeklaracje,
        Fakturownia
    }
}
