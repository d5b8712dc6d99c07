/*
 * Declares the data a tax declaration carries as a document: form and variant, tax office, period,
 * subjects, purpose, sending and confirmation state, gate and reference number.
 */
using System;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// Deklaracja podatkowa jako dokument: formularz, urząd, okres, podatnik i płatnik; potwierdzana przez bramkę
    /// dokumentem UPO.
    /// </summary>
    public interface ITaxDeclaration : IDocument, PrilaDex.DocumentsSystem.IUpoConfirmable
    {
        string FormCode { get; set; }
        short FormVariant { get; set; }
        string TaxOfficeCode { get; set; }
        DateTime? FromDate { get; set; }
        DateTime? ToDate { get; set; }
        /// <summary>
        /// Only Year is required; Month and Quarter are nullable, so a period may be given by year
        /// alone, and nothing here ties them to FromDate and ToDate.
        /// </summary>
        int Year { get; set; }
        short? Month { get; set; }
        short? Quarter { get; set; }
        string ForPeriod { get; set; }
        IDocumentSubject TaxPayer { get; set; }
        IDocumentSubject TaxRemitter { get; set; }
        PrilaDex.ElectronicTaxDeclarations.FormSubmittingPurpose SubmittingPurpose { get; set; }
        /// <summary>
        /// These three flags are separate setters; the interface does not keep them exclusive.
        /// </summary>
        bool IsSent { get; set; }
        bool IsConfirmed { get; set; }
        bool IsRejected { get; set; }
        /// <summary>
        /// Read-only, unlike the other state here.
        /// </summary>
        IAttachment OriginalContent { get; }
        PrilaDex.ElectronicTaxDeclarations.GateType GateType { get; }
        string DocumentNameToModulesRecognition { get; }
        string ReferenceNumber { get; set; }
    }
}
