using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Enum wysyłki dokumentu do kontrahenta, do urzędu skarbowego oraz 
    /// do systemu wymiany danych
    /// </summary>
    public enum EDocumentSendRecipient
    {
        /// <summary>
        /// Unspecified means no recipient has been chosen yet.
        /// </summary>
        Unspecified,
        ToContractor,
        ToTaxOffice,
        ToFiscalControl,
        ToFile,
        ToSageDrive,

        // Names the send wizard's steps use for the same recipients.
        None = Unspecified,
        nbrNone = Unspecified,
        Contractor = ToContractor,
        // Sending to a contractor is the case in which the business portal (Pooh) may carry the documents.
        ePepPortal = ToContractor,
        ePuchatek = ToContractor,
        TaxOffice = ToTaxOffice,
        FiscalControl = ToFiscalControl,
        Save = ToFile,
        EmailToFolder = ToFile,
    }
}
