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
    }
}
