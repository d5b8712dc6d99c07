/*
 * Collects the field names that address properties of contractor, address, bank account, contact
 * and attachment data by string. Every value matches its constant name except AttachmentFileName.
 */
namespace PrilaDex.Common.Business.Interfaces.Common.Consts
{
    public static class FieldName
    {
        /// <summary>
        /// Values are compared as text, so changing one changes every lookup that uses it.
        /// </summary>
        public const string BankAccounts = "BankAccounts";

        public const string MainAddress = "MainAddress";

        public const string CorespondenceAddress = "CorespondenceAddress";

        /// <summary>
        /// ContactPerson and ContactPersonList are separate fields with distinct values.
        /// </summary>
        public const string ContactPerson = "ContactPerson";

        public const string ContactPersonList = "ContactPersonList";

        public const string Attachments = "Attachments";

        public const string ContractorsGroupPermissions = "ContractorsGroupPermissions";

        public const string Subject = "Subject";

        /// <summary>
        /// Same value as KSeFNames.Guid.
        /// </summary>
        public const string Guid = "Guid";

        public const string Name = "Name";

        public const string FirstName = "FirstName";

        public const string SurName = "SurName";

        /// <summary>
        /// Nip, Pesel, Regon and Vies are identifier fields.
        /// </summary>
        public const string Nip = "Nip";

        public const string Pesel = "Pesel";

        public const string Regon = "Regon";

        public const string Vies = "Vies";

        /// <summary>
        /// VatPayerActive, WLCheckStatus and WLValidAt are status and date fields kept next to the
        /// identifiers.
        /// </summary>
        public const string VatPayerActive = "VatPayerActive";

        public const string WLCheckStatus = "WLCheckStatus";

        public const string WLValidAt = "WLValidAt";

        public const string IdFk = "IdFk";

        public const string ContractorKindId = "ContractorKindId";

        public const string PositionFk = "PositionFk";

        /// <summary>
        /// Two registry fields, one for the value and one with a Status suffix.
        /// </summary>
        public const string IsInTaxPayerRegistry = "IsInTaxPayerRegistry";

        public const string IsInTaxPayerRegistryStatus = "IsInTaxPayerRegistryStatus";

        public const string VerificationDate = "VerificationDate";

        /// <summary>
        /// AccountNo, BankName, SwiftBicNumber and IsDefault are the bank account fields.
        /// </summary>
        public const string AccountNo = "AccountNo";

        public const string BankName = "BankName";

        public const string SwiftBicNumber = "SwiftBicNumber";

        public const string IsDefault = "IsDefault";

        /// <summary>
        /// Street down to Country are the address parts.
        /// </summary>
        public const string Street = "Street";

        public const string HouseNo = "HouseNo";

        public const string ApartmentNo = "ApartmentNo";

        public const string Place = "Place";

        public const string PostalCode = "PostalCode";

        public const string Post = "Post";

        public const string Province = "Province";

        public const string Country = "Country";

        public const string Telephone1 = "Telephone1";

        public const string Email = "Email";

        public const string Attachment = "Attachment";

        public const string IsPhoto = "IsPhoto";

        /// <summary>
        /// Holds the text FileName, not AttachmentFileName, so a search for the text
        /// AttachmentFileName finds no field.
        /// </summary>
        public const string AttachmentFileName = "FileName";

        public const string AfterUseAction = "AfterUseAction";

        public const string EndUseAction = "EndUseAction";

        public const string DeclarationId = "DeclarationId";

        public const string DeclarationType = "DeclarationType";
    }
}
