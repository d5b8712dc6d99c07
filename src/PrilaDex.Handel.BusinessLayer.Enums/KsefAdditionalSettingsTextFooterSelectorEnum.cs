// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its caller (001 EArchiveInvoiceV2Service, the footer of an FA(2) invoice).
using System;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// The footer text setting's selector, a bit mask of the sources copied into the footer; the bits are those
    /// of the FA(3) footer setting (DocumentTextFotterOption).
    /// </summary>
    [Flags]
    public enum KsefAdditionalSettingsTextFooterSelectorEnum
    {
        None = 0,
        Notes = (int)DocumentTextFotterOption.Note,
        DocumentDescription = (int)DocumentTextFotterOption.Description,
        CustomField = (int)DocumentTextFotterOption.Attribute
    }
}
