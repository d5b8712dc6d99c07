namespace Symfonia.MF.Reports.Common.Enums
{
    /// <summary>
    /// The kind of stock document the terminal asks the ERP document type for: issue (RW), income (PW),
    /// the income of scrap, and the corrections posted as WZ and PZ.
    /// </summary>
    public enum DockType
    {
        Issue,
        income,
        TRASH_INCOME_DOCUMENT,
        Wz,
        Pz
    }
}
