/*
 * Numbers the template kinds. First come the agreement signature, stamp and annex documents, then
 * subject and body pairs for mail about sales, other documents, agreements, annexes, tax office
 * and fiscal control sends. Values are explicit, so reordering members changes no number.
 * AGREEMENT and AGREEMENTWITHSTAMP are aliases equal to 0 and 1.
 */
namespace PrilaDex.DocumentsSystem.Services
{
    public enum TemplateType
    {
        ///<summary>
        /// Dokument podpisu umowy.
        ///</summary>
        AgreementTemplateSignature = 0,

        ///<summary>
        /// Dokument pieczątki umowy.
        ///</summary>
        AgreementTemplateStamp = 1,

        ///<summary>
        /// Dokument aneksu do umowy.
        ///</summary>
        AgreementAnnexTemplate = 2,

        /// <summary>
        /// From 3 on, values come in pairs: an odd value is a message subject and the next even
        /// value is its body, for example 3 and 4 for a single sales document.
        /// </summary>
        SalesDocumentMsgSubject = 3,

        SalesDocumentMsgText = 4,

        MultiSalesDocsMsgSubject = 5,

        MultiSalesDocsMsgText = 6,

        AgreementMsgSubject = 7,

        AgreementMsgText = 8,

        AgreementAnnexMsgSubject = 9,

        AgreementAnnexMsgText = 10,

        OtherDocumentMsgSubject = 11,

        OtherDocumentMsgText = 12,

        MultiOtherDocsMsgSubject = 13,

        MultiOtherDocsMsgText = 14,

        TaxOfficeSaleMsgSubject = 15,

        TaxOfficeSaleMsgText = 16,

        TaxOfficePurchaseMsgSubject = 17,

        TaxOfficePurchaseMsgText = 18,

        FiscalControlSalesMsgSubject = 19,

        FiscalControlSalesMsgText = 20,

        FiscalControlPurchaseMsgSubject = 21,

        FiscalControlPurchaseMsgText = 22,

        MailMessageSubjectUmowaDokumentyToUzupelnienia = 23,

        MailMessageBodyUmowaDokumentyToUzupelnienia = 24,

        MailMessageSubjectUmowaDokumentyToUzupelnieniaUserDefined = 25,

        MailMessageBodyUmowaDokumentyToUzupelnieniaUserDefined = 26,

        // Names the agreement wizard uses for the two agreement templates.
        AGREEMENT = AgreementTemplateSignature,

        AGREEMENTWITHSTAMP = AgreementTemplateStamp

    }
}
