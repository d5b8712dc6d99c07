namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Operations (rights) of the documents system that the administrator grants to users, each under its
    /// identifier, which is also its shortcut in the operations list. The identifiers are this build's own
    /// (UUIDv5 of "prila-dex:PrilaDex.DocumentsSystem.PermissionData." + the member name).
    /// </summary>
    public static class PermissionData
    {
        public const string EDF_Permission_AgreementsConfirmationAndDecline = "78851793-f000-5ac1-840a-5f2cb1279965";
        public const string EDF_Permission_AgreementsManagement = "f7b42c90-606d-52e5-9efc-3f934f9a83eb";
        public const string EDF_Permission_AgreementsSend = "818dd2ff-dc88-52db-bba4-13737f64c172";
        public const string EDF_Permission_AgreementsSign = "e805aa6e-516e-57ba-b253-82f6ae3ec3f7";
        public const string EDF_Permission_ContractorStampsManagement = "bdcbaf71-f35b-5359-9d89-85ef147430b4";
        public const string EDF_Permission_ElectronicInvoice = "1eb15293-fa22-58a4-9adf-6c150123a9bb";
        public const string EDF_Permission_ElectronicInvoiceFiscalControlSend = "887a872f-c206-5c58-a408-e03bb6ef6195";
        public const string EDF_Permission_ElectronicInvoiceSign = "f450d8af-a391-598e-9dd1-5149711183b5";
        public const string EDF_Permission_ElectronicInvoiceSignVerification = "6c67c5ff-3cff-5833-a438-6c34dd824a39";
        public const string EDF_Permission_ElectronicInvoiceStatusChange = "6c9f46ca-e2d3-5d83-8fca-5b4ba56d3935";
        public const string EDF_Permission_ElectronicInvoiceStatusChangeInPresumedMode = "04a6d0f3-4bee-5c66-a496-6da092a8c222";
        public const string EDF_Permission_ForeignSignAccess = "2b98a92c-b318-535e-b1ed-13451aaacfb6";
        public const string EDF_Permission_SentElectronicInvoiceDelete = "ad9fd3d3-2286-5b0b-ab7a-4edcbb6de7d6";
        public const string EDF_Permission_SentElectronicInvoiceEdit = "4f26dc6a-f274-5a88-9a80-166e68a96d1d";
        public const string EDF_Permission_SignedElectronicInvoiceDelete = "2f745b99-e93b-5ca8-bac6-c79dfba9a38b";
        public const string EDF_Permission_SignedElectronicInvoiceEdit = "4135775d-6fe7-5a0a-9083-581c400d7ef1";
        public const string EDF_Permission_SignsManagement = "c23f6f00-d0ca-5e4c-b0e2-0d36d5ed4bbd";
        public const string EDF_Permission_StampsManagement = "e3086e40-af38-5668-b58a-48ee2fea0d37";
        public const string EDX_Permission_DeclarationDelete = "fa25e60a-72bf-5758-8603-7e6edf85d76c";
        public const string RDF_Permission_DocumentAcceptation = "3608b0c7-1527-5642-994e-3749ca76daa7";
        public const string RDF_Permission_DocumentsDelete = "3f70210c-6570-5ccd-bfaa-ac7eebb23881";
        public const string RDF_Permission_DocumentsEdit = "1a979fce-bb7b-58aa-98de-1e9f3e5a3093";
        public const string RDF_Permission_DocumentsImport = "7a6e3b26-c47d-5005-9fe0-ed9b45fbf6a7";
        public const string RDF_Permission_DocumentsSend = "4f1b3072-6447-5004-a09b-91b14e7da82d";
        public const string RDF_Permission_DocumentsSendToOuterDocumentsRepository = "def8f2dd-ded2-5ea6-9979-d7cbad260c7d";
        public const string RDF_Permission_JpkDelete = "7b96f9a0-47e7-5684-942a-19e73755c39c";
        public const string RDF_Permission_PoohUsing = "1ff23766-1e3b-55f5-9324-7630695a637b";
        public const string RDF_Permission_RemoveContractorAlignment = "a6eb42e1-7be8-5e9a-9e3d-ca12b17c68f8";
        public const string RDF_Permission_UnknownDocumentsConversion = "ff913a08-bd96-53b6-831b-2dbd7f657dad";
    }
}
