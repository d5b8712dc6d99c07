namespace PrilaDex
{
    /// <summary>
    /// Optional functionalities that navigation and link elements can be tied to.
    /// </summary>
    public enum ApplicationFuncionality
    {
        /// <summary>
        /// Repozytorium dokumentów i zmiany dostępu przez WWW.
        /// </summary>
        DocumentsRepository,
        /// <summary>
        /// Elektroniczna Wymiana Danych (EDI).
        /// </summary>
        ElectronicDocuments,
        /// <summary>
        /// Deklaracje podatkowe.
        /// </summary>
        ElectronicTaxDeclarations,
        /// <summary>
        /// Przelewy.
        /// </summary>
        ElectronicTransfers,
        /// <summary>
        /// Produkcja.
        /// </summary>
        Manufacturing,
        /// <summary>
        /// Harmonogramowanie produkcji.
        /// </summary>
        ManufacturingScheduling,
        // Members below are used by parts 004/005; values follow the existing ones.
        Undefined,
        None,
        Basic,
        Documents,
        ElectronicInvoices,
        ClientServer,
        Autorization,
        FDMSymfoniaBasic,
        ASInvoice,
        SalesInvoice,
        BasicModule,
        e_FacturesModule,
        DocumentsSystemBasic,
        EDFAdministrate,
        FastInvoices,
        PersonalDynamicSignature,
        BankAccountOperationsPermission,
        // Names part 005 uses for the functionalities above.
        ElectronicTaxDeclaration = ElectronicTaxDeclarations,
        eDokumenty = ElectronicDocuments,
        DocumentsBanks = ElectronicTransfers,
        // Jednolity Plik Kontrolny (004's JPK sender); numbered after BankAccountOperationsPermission (22),
        // since the aliases above would give it Manufacturing's value.
        JPK = 23
    }
}
