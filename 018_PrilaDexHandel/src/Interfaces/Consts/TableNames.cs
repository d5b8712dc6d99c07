/*
 * Holds table-name constants as strings. Each value is produced with nameof, so it is exactly the
 * text of its own identifier.
 */
namespace PrilaDex.Handel.Interfaces.Consts
{
    /// <summary>
    /// Nazwy tabel
    /// </summary>
    public static class TableNames
    {
        /// <summary>
        /// Each two-letter constant below equals its own name; for example, AD holds "AD". Renaming
        /// an identifier therefore also changes the string it carries, so any stored or compared
        /// value would change with it.
        /// </summary>
        public const string AD = nameof(AD);
        public const string BZ = nameof(BZ);
        public const string CK = nameof(CK);
        public const string CN = nameof(CN);
        public const string CP = nameof(CP);
        public const string DK = nameof(DK);
        public const string DP = nameof(DP);
        public const string DW = nameof(DW);
        public const string EP = nameof(EP);
        public const string IL = nameof(IL);
        public const string IP = nameof(IP);
        public const string KH = nameof(KH);
        public const string KR = nameof(KR);
        public const string MG = nameof(MG);
        public const string MZ = nameof(MZ);
        public const string NT = nameof(NT);
        public const string OF = nameof(OF);
        public const string OP = nameof(OP);
        public const string PN = nameof(PN);
        public const string PO = nameof(PO);
        public const string PR = nameof(PR);
        public const string PW = nameof(PW);
        public const string RE = nameof(RE);
        public const string RN = nameof(RN);
        public const string RO = nameof(RO);
        public const string RP = nameof(RP);
        public const string RV = nameof(RV);
        public const string RZ = nameof(RZ);
        public const string SD = nameof(SD);
        public const string SK = nameof(SK);
        public const string SM = nameof(SM);
        public const string SR = nameof(SR);
        public const string TC = nameof(TC);
        public const string TD = nameof(TD);
        public const string TR = nameof(TR);
        public const string TW = nameof(TW);
        public const string TX = nameof(TX);
        public const string UZ = nameof(UZ);
        public const string WB = nameof(WB);
        public const string WD = nameof(WD);
        public const string XT = nameof(XT);
        public const string ZK = nameof(ZK);
        public const string ZL = nameof(ZL);
        public const string ZO = nameof(ZO);
        public const string ZP = nameof(ZP);
        public const string ZW = nameof(ZW);
        public const string ZZ = nameof(ZZ);

        /// <summary>
        /// The four Offer constants use whole identifiers rather than two letters but follow the
        /// same nameof rule. OfferDocumentKinds has the same text as
        /// TradeDictionaries.OfferDocumentKinds, yet the two are separate declarations, and editing
        /// the literal there leaves this one unchanged.
        /// </summary>
        public const string OfferDocumentKinds = nameof(OfferDocumentKinds);
        public const string OfferDocuments = nameof(OfferDocuments);
        public const string OfferPositions = nameof(OfferPositions);
        /// <summary>
        /// The longest entry still follows the nameof rule, so its value is the full identifier
        /// text.
        /// </summary>
        public const string OfferPositionsRelationsForeignOrderPositions = nameof(OfferPositionsRelationsForeignOrderPositions);
    }
}
