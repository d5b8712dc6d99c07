/*
 * Gives each operation type of the documents history a fixed pair of values: a Guid, and an
 * OperationTypeId that joins that Guid to an integer key. All 47 holder classes have the same two
 * static readonly fields, with Guid first and Id built from it. Their keys run from 1 to 47 in the
 * order the classes are declared, which is also the alphabetical order of their names. Because
 * OperationTypeId converts implicitly to int, one Id can go both to methods that take an
 * identifier and to methods that take a key, while the Guid field serves code that needs only the
 * bare Guid.
 */
namespace PrilaDex.DocumentsSystem.DocumentsHierarchy.OperationTypes
{
    // Fixed identifiers of the documents hierarchy (document types, dictionaries, dimensions, operation
    // types ...). Values are this build's own: UUIDv5 of "prila-dex:" + the full dotted path; entries
    // that stand for a built-in dictionary of the documents repository take its identifier.
    // Operation types also carry a fixed key (their order here), which the history keeps beside the Guid.
    public sealed class OperationTypeId : Symfonia.Common.Defs.CIdentifier
    {
        /// <summary>
        /// Hands key and guid unchanged to the base CIdentifier and checks neither, so whether keys
        /// stay unique depends only on the numbers written below. The implicit conversion after it
        /// turns a null reference into 0 instead of throwing, and otherwise returns IntId from the
        /// base. No class here uses 0 as its key, so 0 never names one of these types.
        /// </summary>
        public OperationTypeId(int key, System.Guid guid) : base(key, guid) { }

        /// <summary>The operation type's key, as the history methods taking a key expect it.</summary>
        public static implicit operator int(OperationTypeId id) => id?.IntId ?? 0;
    }
    /// <summary>
    /// Key 1, the lowest. Keys are written out by hand rather than taken from position, so
    /// inserting a class in its alphabetical place renumbers nothing by itself. A new class needs
    /// its own unused number, 48 or above, because renumbering the classes after it would change
    /// the key each of them passes to methods taking a key.
    /// </summary>
    public static class AgreementActivationSucces
    {
        /// <summary>
        /// Guid has to stay above Id in every one of these classes. Static field initializers run
        /// in textual order, so with the two lines swapped, Id would be built while Guid still held
        /// Guid.Empty.
        /// </summary>
        public static readonly System.Guid Guid = new System.Guid("4ce0f5a1-d3bb-5f0c-a299-0fa5a449bae8");
        /// <summary>
        /// Built once, when this class is first used, and then shared by every caller. Because the
        /// field is readonly it cannot be pointed at another instance, so key 1 stays paired with
        /// the Guid above for the life of the process.
        /// </summary>
        public static readonly OperationTypeId Id = new OperationTypeId(1, Guid);
    }
    public static class AgreementAdded
    {
        public static readonly System.Guid Guid = new System.Guid("e94805e2-73b8-5326-99c4-0b82b4889734");
        /// <summary>
        /// Example: AgreementAdded.Id given to a parameter of type int goes through the implicit
        /// operator and arrives as the IntId of this instance, which was built from key 2.
        /// AgreementAdded.Guid carries only the Guid, with no key.
        /// </summary>
        public static readonly OperationTypeId Id = new OperationTypeId(2, Guid);
    }
    public static class AgreementConfirmationSuccess
    {
        public static readonly System.Guid Guid = new System.Guid("149cca04-d045-5b22-b972-fa7bcd7db326");
        public static readonly OperationTypeId Id = new OperationTypeId(3, Guid);
    }
    public static class AgreementDesactivationSucces
    {
        public static readonly System.Guid Guid = new System.Guid("8eecdc64-9c86-5290-b48f-8929064246ba");
        public static readonly OperationTypeId Id = new OperationTypeId(4, Guid);
    }
    public static class AgreementModification
    {
        public static readonly System.Guid Guid = new System.Guid("78988750-868e-5687-8474-089ea5712b83");
        public static readonly OperationTypeId Id = new OperationTypeId(5, Guid);
    }
    public static class AgreementUnconfirmationSuccess
    {
        public static readonly System.Guid Guid = new System.Guid("1ea27c10-2e46-5ffb-bfbe-bac50ff912da");
        /// <summary>
        /// Key 6 closes the run of Agreement classes, keys 1 to 6. These groups come only from the
        /// names; nothing in the code links the members of a group.
        /// </summary>
        public static readonly OperationTypeId Id = new OperationTypeId(6, Guid);
    }
    public static class ContractorChanged
    {
        public static readonly System.Guid Guid = new System.Guid("501a18fc-2c0a-5354-8737-e474963da285");
        public static readonly OperationTypeId Id = new OperationTypeId(7, Guid);
    }
    public static class DocSignVerificationNegative
    {
        public static readonly System.Guid Guid = new System.Guid("af7b191c-31f8-53ae-8b70-585a81a865a1");
        public static readonly OperationTypeId Id = new OperationTypeId(8, Guid);
    }
    public static class DocSignVerificationPositive
    {
        public static readonly System.Guid Guid = new System.Guid("e8284670-6171-5a30-827b-74e89f2480c6");
        public static readonly OperationTypeId Id = new OperationTypeId(9, Guid);
    }
    public static class DocumentAcceptationCancelSuccess
    {
        public static readonly System.Guid Guid = new System.Guid("89e2e129-71e2-5044-b74b-a14a30a2ccd6");
        public static readonly OperationTypeId Id = new OperationTypeId(10, Guid);
    }
    public static class DocumentAcceptationSuccess
    {
        public static readonly System.Guid Guid = new System.Guid("92628b45-cd1a-5b0b-858c-4fae3b870dcf");
        public static readonly OperationTypeId Id = new OperationTypeId(11, Guid);
    }
    public static class DocumentAcceptedByKontrahent
    {
        public static readonly System.Guid Guid = new System.Guid("8c313267-c7b2-55de-9432-f65e91e98449");
        public static readonly OperationTypeId Id = new OperationTypeId(12, Guid);
    }
    public static class DocumentCancelled
    {
        public static readonly System.Guid Guid = new System.Guid("8e62983c-ce7e-5aa4-9216-2e5daff6972c");
        public static readonly OperationTypeId Id = new OperationTypeId(13, Guid);
    }
    public static class DocumentContentDeleted
    {
        public static readonly System.Guid Guid = new System.Guid("b8a2128d-2c2a-54b9-bd64-b4bfe23c55ff");
        public static readonly OperationTypeId Id = new OperationTypeId(14, Guid);
    }
    public static class DocumentCreatedFromUnknown
    {
        public static readonly System.Guid Guid = new System.Guid("81421a31-f1ef-50e4-b819-03f7078101a3");
        /// <summary>
        /// Key 15. Here, as in every entry, the Guid and the key are independent values, so
        /// changing one leaves the other as it was, and history entries kept with the old value
        /// would no longer match this type.
        /// </summary>
        public static readonly OperationTypeId Id = new OperationTypeId(15, Guid);
    }
    public static class DocumentImportToTaxOffice
    {
        public static readonly System.Guid Guid = new System.Guid("83b8e4ed-d098-53c3-afb2-aff320a5d1bb");
        public static readonly OperationTypeId Id = new OperationTypeId(16, Guid);
    }
    public static class DocumentReceived
    {
        public static readonly System.Guid Guid = new System.Guid("cfd139f4-f051-5dbc-ab76-eeabbf67b4f4");
        public static readonly OperationTypeId Id = new OperationTypeId(17, Guid);
    }
    public static class DocumentReceivedByKontrahent
    {
        public static readonly System.Guid Guid = new System.Guid("3c9d5572-8f07-5f85-9802-b194aee3a3b9");
        public static readonly OperationTypeId Id = new OperationTypeId(18, Guid);
    }
    public static class DocumentRejectationCancelSuccess
    {
        public static readonly System.Guid Guid = new System.Guid("7eff1898-0041-5547-bd46-cd2fdf88f8ce");
        public static readonly OperationTypeId Id = new OperationTypeId(19, Guid);
    }
    /// <summary>
    /// The classes ending in ByKontrahent hold keys 12, 18, 20 and 24, spread through the list,
    /// because keys follow the alphabetical order of the full names and not that shared ending.
    /// </summary>
    public static class DocumentRejectedByKontrahent
    {
        public static readonly System.Guid Guid = new System.Guid("58f29dd5-6489-5385-8a67-8147f4fe9d3d");
        public static readonly OperationTypeId Id = new OperationTypeId(20, Guid);
    }
    public static class DocumentRejectionSuccess
    {
        public static readonly System.Guid Guid = new System.Guid("929b7bca-b81d-5ea8-b44b-00ad7d86f5f3");
        public static readonly OperationTypeId Id = new OperationTypeId(21, Guid);
    }
    public static class DocumentSendingFail
    {
        public static readonly System.Guid Guid = new System.Guid("e00b1cb3-58c1-582f-9ec9-b719567df019");
        public static readonly OperationTypeId Id = new OperationTypeId(22, Guid);
    }
    /// <summary>
    /// Key 23, one above DocumentSendingFail's 22. Fail and Success outcomes with the same stem get
    /// adjacent keys only because Fail sorts before Success, as with 25 and 26 for signing.
    /// </summary>
    public static class DocumentSendingSuccess
    {
        public static readonly System.Guid Guid = new System.Guid("8ed32556-40a2-5852-96a8-f1832930c147");
        public static readonly OperationTypeId Id = new OperationTypeId(23, Guid);
    }
    public static class DocumentSentByKontrahent
    {
        public static readonly System.Guid Guid = new System.Guid("6bae2ec5-50c1-526b-a3f3-27214058036b");
        public static readonly OperationTypeId Id = new OperationTypeId(24, Guid);
    }
    public static class DocumentSigningFail
    {
        public static readonly System.Guid Guid = new System.Guid("2cddd7b3-4c9a-58d9-ae8c-5030c6ab3082");
        public static readonly OperationTypeId Id = new OperationTypeId(25, Guid);
    }
    public static class DocumentSigningSuccess
    {
        public static readonly System.Guid Guid = new System.Guid("e7405758-5ea9-5faa-a3cf-08e35bd15e17");
        public static readonly OperationTypeId Id = new OperationTypeId(26, Guid);
    }
    public static class DoucmentDeleteSuccess
    {
        public static readonly System.Guid Guid = new System.Guid("6ea04d81-e755-5eb0-9ff1-76796f3ac74d");
        public static readonly OperationTypeId Id = new OperationTypeId(27, Guid);
    }
    /// <summary>
    /// First of the 14 EffortTo classes, which hold keys 28 to 41 in one unbroken run.
    /// </summary>
    public static class EffortToAcceptDocumentFailure
    {
        public static readonly System.Guid Guid = new System.Guid("e024669b-eebd-5edb-a1fa-4f359e5cb0d8");
        public static readonly OperationTypeId Id = new OperationTypeId(28, Guid);
    }
    public static class EffortToActivateAgreement
    {
        public static readonly System.Guid Guid = new System.Guid("82391363-4712-5b88-8264-1bc3e1b4c90f");
        public static readonly OperationTypeId Id = new OperationTypeId(29, Guid);
    }
    public static class EffortToCancelAcceptation
    {
        public static readonly System.Guid Guid = new System.Guid("209437eb-efce-581b-97b0-fd46e82b3eed");
        public static readonly OperationTypeId Id = new OperationTypeId(30, Guid);
    }
    public static class EffortToCancelRejectation
    {
        public static readonly System.Guid Guid = new System.Guid("87de09e4-346c-54e6-abe3-92f99ad3a0f9");
        public static readonly OperationTypeId Id = new OperationTypeId(31, Guid);
    }
    public static class EffortToCheckOutDocument
    {
        public static readonly System.Guid Guid = new System.Guid("2885cec1-df92-59b1-8c76-623876a39cb3");
        public static readonly OperationTypeId Id = new OperationTypeId(32, Guid);
    }
    public static class EffortToConfirmAgreement
    {
        public static readonly System.Guid Guid = new System.Guid("134455d1-3361-5b33-a0d7-b555abbd9cb0");
        public static readonly OperationTypeId Id = new OperationTypeId(33, Guid);
    }
    public static class EffortToCreateDocument
    {
        public static readonly System.Guid Guid = new System.Guid("717f9ef2-cf6e-5097-afdf-3fe0c015e9d8");
        public static readonly OperationTypeId Id = new OperationTypeId(34, Guid);
    }
    public static class EffortToDeleteDocument
    {
        public static readonly System.Guid Guid = new System.Guid("069bed01-b786-5a1e-bb64-0ae3e8f23b97");
        public static readonly OperationTypeId Id = new OperationTypeId(35, Guid);
    }
    public static class EffortToDesactivateAgreement
    {
        public static readonly System.Guid Guid = new System.Guid("e09be23b-2b25-511f-afc3-bdc1dc03965e");
        public static readonly OperationTypeId Id = new OperationTypeId(36, Guid);
    }
    public static class EffortToModifyError
    {
        public static readonly System.Guid Guid = new System.Guid("75ff3477-3850-52b0-97a7-9c7f681893ed");
        public static readonly OperationTypeId Id = new OperationTypeId(37, Guid);
    }
    public static class EffortToRejectDocumentFailure
    {
        public static readonly System.Guid Guid = new System.Guid("a2b468d3-17b4-5fc1-985e-718d0ba1525b");
        public static readonly OperationTypeId Id = new OperationTypeId(38, Guid);
    }
    public static class EffortToSendDocument
    {
        public static readonly System.Guid Guid = new System.Guid("47eb96e6-a253-564f-a755-fb8ef6435241");
        public static readonly OperationTypeId Id = new OperationTypeId(39, Guid);
    }
    public static class EffortToSignDocument
    {
        public static readonly System.Guid Guid = new System.Guid("c5d4889c-78a7-5d65-b5e8-4527d9732e95");
        public static readonly OperationTypeId Id = new OperationTypeId(40, Guid);
    }
    public static class EffortToUnconfirmAgreement
    {
        public static readonly System.Guid Guid = new System.Guid("1e1dc3af-2f9f-5abe-bf33-c5fc880802a1");
        /// <summary>
        /// Key 41 ends the EffortTo run; the next class continues at 42 without a gap.
        /// </summary>
        public static readonly OperationTypeId Id = new OperationTypeId(41, Guid);
    }
    public static class JpkHyperLinkChanged
    {
        public static readonly System.Guid Guid = new System.Guid("0b48355b-bdf1-54db-820d-c84b6ad3c41c");
        public static readonly OperationTypeId Id = new OperationTypeId(42, Guid);
    }
    public static class MadeAnonymous
    {
        public static readonly System.Guid Guid = new System.Guid("0fa5fdee-aa2f-5928-9a09-8097dc4eb090");
        public static readonly OperationTypeId Id = new OperationTypeId(43, Guid);
    }
    public static class ModificationSuccess
    {
        public static readonly System.Guid Guid = new System.Guid("d84de327-88b3-59e1-bc39-618ca96b497b");
        public static readonly OperationTypeId Id = new OperationTypeId(44, Guid);
    }
    public static class NotificationSent
    {
        public static readonly System.Guid Guid = new System.Guid("436843a3-905d-57ef-ae02-17ee7e76ff4b");
        public static readonly OperationTypeId Id = new OperationTypeId(45, Guid);
    }
    public static class SavedFile
    {
        public static readonly System.Guid Guid = new System.Guid("e608458c-ad04-518e-978e-a45b7ecd38d2");
        public static readonly OperationTypeId Id = new OperationTypeId(46, Guid);
    }
    /// <summary>
    /// Key 47 is the highest. For these classes the implicit conversion therefore yields values
    /// from 1 to 47, and yields 0 only for a null Id.
    /// </summary>
    public static class StatusChanged
    {
        public static readonly System.Guid Guid = new System.Guid("938df276-3d2c-59bf-a359-8b6713547791");
        public static readonly OperationTypeId Id = new OperationTypeId(47, Guid);
    }
}
