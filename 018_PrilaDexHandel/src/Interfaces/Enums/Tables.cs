namespace PrilaDex.Handel.Interfaces.Enums
{
    /// <summary>
    /// Numeric identifiers of the database tables (the "base"), used as baseType or documentTable
    /// arguments. For example, RE is 157 and WB is 19. The values are stored data and must not
    /// change.
    /// </summary>
    public enum Tables
    {
        AD = 47,
        BZ = 39,
        CK = 159,
        CN = 142,
        CP = 41,
        DK = 16,
        DP = 18,
        DW = 40,
        EP = 58,
        IL = 48,
        IP = 49,
        KH = 20,
        KR = 50,
        MG = 33,
        MZ = 37,
        NT = 4,
        OF = 667,
        OP = 134,
        PN = 32,
        PO = 135,
        PR = 6,
        PW = 36,
        RE = 157,
        RN = 156,
        RO = 136,
        RP = 57,
        RV = 143,
        RZ = 152,
        SD = 155,
        SM = 35,
        SR = 56,
        ST_ELEMENTS = 64,
        TC = 65,
        TD = 154,
        TR = 133,
        TW = 22,
        TX = 153,
        UZ = 31,
        WB = 19,
        WD = 144,
        XT = 2,
        ZK = 34,
        ZL = 158,
        ZO = 45,
        ZP = 30,
        ZW = 46,
        ZZ = 26,
        PeriodicSaleReports = 17,
        KsefAdditionalInfo = 160,
        AvailabilityDocuments = 161,
        TransferOrderDocuments = 162,
        // The document table a sale document's related ZE documents come from (001 SaleDocumentDataOperationsService
        // locks them with the related foreign orders). Its number is not shown by the code; 163 chosen.
        ZE = 163,
        // Names the tag owners take with nameof; kept off the codes (16, 33, 34, 22, 667, 159) so that
        // Enum.GetName of a code, which GetSqlTableName reads, stays the code.
        SaleDocument = 1016,
        InventoryDocument = 1033,
        PurchaseDocument = 1034,
        Product = 1022,
        Offer = 1667,
        PricesList = 1159
    }
}
