/*
 * Identifiers of the documents hierarchy's dictionaries. Each is a static class with a Guid field
 * and, where its elements are named, an Elements class with one static class per element. A field
 * that reads a PredefinedResources value shares the repository's identifier, so either path means
 * the same dictionary or element; the other fields have values of their own. Guid cannot be const,
 * so every field is static readonly and is set when its class is first used. Issuer and Recipient
 * add a Name that looks the element up in the saved dictionary on each read.
 */
namespace PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries
{
    // Fixed identifiers of the documents hierarchy (document types, dictionaries, dimensions, operation
    // types ...). Values are this build's own: UUIDv5 of "prila-dex:" + the full dotted path; entries
    // that stand for a built-in dictionary of the documents repository take its identifier.
    public static class AttachmentContentTypes
    {
        /// <summary>
        /// Copies the repository's dictionary identifier, so both names hold one value. The
        /// elements below mix such copies with identifiers of this hierarchy's own.
        /// </summary>
        public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Guid;
        public static class Elements
        {
            public static class AccountingData
            {
                /// <summary>
                /// An element identifier of this hierarchy only, with no repository counterpart
                /// referenced here.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid("d789528a-766b-519e-83cc-beb9169127e9");
            }
            public static class DocumentData
            {
                /// <summary>
                /// Copied from the repository's element, so comparing it with the repository's
                /// DocumentData Guid gives equality.
                /// </summary>
                public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid;
            }
            public static class DocumentVisualisation
            {
                public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid;
            }
            public static class OriginalDocument
            {
                public static readonly System.Guid Guid = new System.Guid("54dabe8b-bb3d-50ad-9dbc-de5fc4b743ae");
            }
            /// <summary>
            /// Its name echoes Classifications.SendingInvoicesAgreements, but the two Guids are
            /// different values, so neither can stand for the other.
            /// </summary>
            public static class SendingInvoicesAgreement
            {
                public static readonly System.Guid Guid = new System.Guid("a57c9629-d66b-5c37-a9d2-91c5be97d747");
            }
            public static class Signature
            {
                public static readonly System.Guid Guid = new System.Guid("5e745299-48cd-5917-9e22-1756bd643aeb");
            }
            public static class SignedDocument
            {
                public static readonly System.Guid Guid = new System.Guid("60fc65bc-0c8c-5465-959f-dba6c04a929b");
            }
            public static class Upo
            {
                public static readonly System.Guid Guid = new System.Guid("7c2e6f97-3cc1-58c1-b6a8-41cd9b24fcea");
            }
            /// <summary>
            /// XmlDisplayDocumentType and XmlDisplayDocumentTypeFilter are two distinct repository
            /// elements, and each copies its own counterpart.
            /// </summary>
            public static class XmlDisplayDocumentType
            {
                public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.XmlDisplayDocumentType.Guid;
            }
            public static class XmlDisplayDocumentTypeFilter
            {
                public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.XmlDisplayDocumentTypeFilter.Guid;
            }
        }
    }
    /// <summary>
    /// This dictionary's name is singular, while the dimension in Dimensions is
    /// AgreementsDirection. They are separate entries with different Guids.
    /// </summary>
    public static class AgreementDirection
    {
        public static readonly System.Guid Guid = new System.Guid("52327f78-9292-5b8e-86a1-8832d02dff5c");
        public static class Elements
        {
            public static class Both
            {
                public static readonly System.Guid Guid = new System.Guid("fccfee21-f5c0-5d8e-adf9-0fe2e5de4654");
            }
            public static class My
            {
                public static readonly System.Guid Guid = new System.Guid("b8e09615-5b79-5041-82ff-f45386ed8a85");
            }
            public static class Theirs
            {
                public static readonly System.Guid Guid = new System.Guid("082e7c0c-89f5-50bd-8586-07f2575ea84d");
            }
        }
    }
    /// <summary>
    /// As with AgreementDirection, Dimensions has a differently spelled AgreementsSources entry
    /// with a Guid of its own.
    /// </summary>
    public static class AgreementSources
    {
        public static readonly System.Guid Guid = new System.Guid("a8db5fbc-c248-5871-b400-7239143eb526");
        public static class Elements
        {
            public static class BiznesPortal
            {
                public static readonly System.Guid Guid = new System.Guid("0f6876a3-a47c-5d54-8ab5-e5ad4c9b20ea");
            }
            public static class BiznesPortalUnverified
            {
                public static readonly System.Guid Guid = new System.Guid("b0cdcb08-3de2-5f22-9c74-ca0b63dae024");
            }
            public static class Created
            {
                public static readonly System.Guid Guid = new System.Guid("67488e59-a849-56ed-83a4-5e1d05238b31");
            }
            public static class Outside
            {
                public static readonly System.Guid Guid = new System.Guid("cee7b6dd-5367-5b15-87ef-7656cc1f377b");
            }
        }
    }
    /// <summary>
    /// Only the root element of the repository's document types dictionary is named here, and both
    /// identifiers are copies of the repository's.
    /// </summary>
    public static class DocumentsTypes
    {
        public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.DocumentsTypes.Guid;
        public static class Elements
        {
            public static class Root
            {
                public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.DocumentsTypes.Elements.Root.Guid;
            }
        }
    }
    public static class InvoiceKinds
    {
        public static readonly System.Guid Guid = new System.Guid("db298d4b-0cd1-5631-914c-ffcc9e0e1226");
        public static class Elements
        {
            /// <summary>
            /// Besides its Guid, this element carries its title as a const. The compiler copies a
            /// const into each assembly that reads it, so a changed title reaches that assembly
            /// only once it is rebuilt. The title is fixed text and is never looked up in the saved
            /// dictionary.
            /// </summary>
            public static class Invoice
            {
                public static readonly System.Guid Guid = new System.Guid("cc4e80a3-22f7-5b33-93c9-a72062d4005b");
                /// <summary>The element's title (the kind of an original invoice).</summary>
                public const string Name = "Faktura";
            }
        }
    }
    /// <summary>
    /// Names the repository's link types dictionary only; its elements are not listed here.
    /// </summary>
    public static class LinkTypes
    {
        public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.LinkTypes.Guid;
    }
    /// <summary>
    /// Copies the repository's StateTypes identifier under the name StatusTypes, so both names mean
    /// one dictionary.
    /// </summary>
    public static class StatusTypes
    {
        public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.StateTypes.Guid;
        /// <summary>
        /// Internal, External and Canceling are status type elements, the kind of value
        /// ISupportedStatus keeps as ExtraId. SupportedDocumentTypedStatus.StateType resolves that
        /// value by GuidId and returns null when ExtraId is null or empty.
        /// </summary>
        public static class Elements
        {
            public static class Internal
            {
                public static readonly System.Guid Guid = new System.Guid("f82abb77-e35b-5f64-8d32-0ced7f7d1e80");
            }
            public static class External
            {
                public static readonly System.Guid Guid = new System.Guid("f8f7ea16-5ad2-53c2-8d5a-59f788b24cd3");
            }
            public static class Canceling
            {
                public static readonly System.Guid Guid = new System.Guid("8ea6990c-33ec-5efc-a1c1-98355ceeba07");
            }
        }
        // The dimensions that hold a document's internal, external and canceling status.
        public static class InternalState
        {
            /// <summary>
            /// Sits beside Elements, not inside it, and its Guid differs from the Internal
            /// element's. A status type element and the dimension holding that status are never
            /// interchangeable.
            /// </summary>
            public static readonly System.Guid Guid = new System.Guid("27a27123-6bef-56e9-9298-75685812375a");
        }
        public static class ExternalState
        {
            public static readonly System.Guid Guid = new System.Guid("94a242fb-856d-5623-b443-b15c06ca9bc5");
        }
        public static class CancelingState
        {
            public static readonly System.Guid Guid = new System.Guid("4aac33d8-21ce-5ed2-9c53-cb312609303c");
        }
    }
    /// <summary>
    /// Copies the repository's States identifier under the name Statuses; every element below has
    /// an identifier of this hierarchy's own.
    /// </summary>
    public static class Statuses
    {
        public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.States.Guid;
        public static class Elements
        {
            /// <summary>
            /// SupportedDocumentTypedStatus.Name resolves a status's Id through
            /// FElements.GetElementByGuid and returns null when nothing is saved for it. This
            /// differs from the SubjectRoles names below, which fall back to the Guid text.
            /// </summary>
            public static class AccountPosted
            {
                public static readonly System.Guid Guid = new System.Guid("759f40aa-939c-5990-9d0c-fc36fcc2e45b");
            }
            public static class AuthorizationError
            {
                public static readonly System.Guid Guid = new System.Guid("a0eddbb6-b0a3-5fd6-9080-6c9e0da6a17c");
            }
            public static class Canceled
            {
                public static readonly System.Guid Guid = new System.Guid("25b58838-8dfd-525f-bee6-4a7bba472241");
            }
            public static class Confirmed
            {
                public static readonly System.Guid Guid = new System.Guid("d6ab6d15-56a5-5d53-9539-cf845b8bb15f");
            }
            public static class Duplicate
            {
                public static readonly System.Guid Guid = new System.Guid("db43a064-47c5-59d2-a7a5-bbc553b05f02");
            }
            public static class Electronic
            {
                public static readonly System.Guid Guid = new System.Guid("38e56537-d883-5ea9-a790-b9ea7a325d3a");
            }
            public static class FKBuffer
            {
                public static readonly System.Guid Guid = new System.Guid("bc64b8af-e4cf-5743-b842-cd3ff4e6d8dd");
            }
            public static class HasMetadata
            {
                public static readonly System.Guid Guid = new System.Guid("c77343ee-6882-5b24-a3ba-cd995f481432");
            }
            public static class InSymfonia
            {
                public static readonly System.Guid Guid = new System.Guid("ed1d785e-6652-572b-8839-ab3b348ccc81");
            }
            public static class InWorkflow
            {
                public static readonly System.Guid Guid = new System.Guid("c83e057a-954a-5e1b-9ff1-34c3c91b52a2");
            }
            public static class Invalid
            {
                public static readonly System.Guid Guid = new System.Guid("50185e9f-d11e-5253-b335-e11b918bbe44");
            }
            public static class IsUnsend
            {
                public static readonly System.Guid Guid = new System.Guid("c434bc2c-51c5-5736-b188-d78c490e2dc2");
            }
            public static class New
            {
                public static readonly System.Guid Guid = new System.Guid("4df71126-992c-5d4a-9bc5-7f550a1fa7b1");
            }
            public static class Paper
            {
                public static readonly System.Guid Guid = new System.Guid("cc9e2435-1f05-5c02-aa5e-cb02e30bc2cd");
            }
            public static class Registered
            {
                public static readonly System.Guid Guid = new System.Guid("b0c865a4-77c4-5685-bb80-5277e04842d2");
            }
            public static class Rejected
            {
                public static readonly System.Guid Guid = new System.Guid("25e6ecac-e2b2-5d8b-b07b-8df30f645305");
            }
            public static class Sent
            {
                public static readonly System.Guid Guid = new System.Guid("b017ac47-7585-5229-b980-1eb4f115725a");
            }
            public static class UngeneratedMetadata
            {
                public static readonly System.Guid Guid = new System.Guid("8ccc93fd-595e-587c-a63e-7427901a9dab");
            }
            public static class Verified
            {
                public static readonly System.Guid Guid = new System.Guid("f9aec689-04e7-5b3e-9999-826c29c67275");
            }
        }
    }
    /// <summary>
    /// Copies the repository's SubjectRoles identifier. Of the four elements, only Issuer and
    /// Recipient expose a Name.
    /// </summary>
    public static class SubjectRoles
    {
        public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.SubjectRoles.Guid;
        public static class Elements
        {
            public static class Issuer
            {
                public static readonly System.Guid Guid = new System.Guid("69bca4f0-129e-5c87-8b51-c24118f34b2a");
                /// <summary>The role's name, as saved in the subject roles dictionary (its identifier's text while none is saved).</summary>
                public static string Name
                {
                    // Looks the element up on every read, with no caching, so a renamed element
                    // shows its new name at once.
                    get
                    {
                        // Inside this class, Guid names the field above, not the System.Guid type.
                        Symfonia.Common.StructTree.Struct.FElements.GetElementByGuid(Guid, out var element);
                        // The fallback applies both when no element is found and when the found
                        // element's Name is null. Guid.ToString() then gives the 36-character
                        // hyphenated lowercase form.
                        return element?.Name ?? Guid.ToString();
                    }
                }
            }
            public static class Recipient
            {
                public static readonly System.Guid Guid = new System.Guid("1315ede0-f857-5205-9449-cf360ac0fd6b");
                /// <summary>The role's name, as saved in the subject roles dictionary (its identifier's text while none is saved).</summary>
                public static string Name
                {
                    // Same lookup and fallback as Issuer.Name, against Recipient's own Guid field.
                    get
                    {
                        Symfonia.Common.StructTree.Struct.FElements.GetElementByGuid(Guid, out var element);
                        return element?.Name ?? Guid.ToString();
                    }
                }
            }
            /// <summary>
            /// TaxPayer and TaxRemitter carry only Guids, so code that needs their names must look
            /// them up itself.
            /// </summary>
            public static class TaxPayer
            {
                public static readonly System.Guid Guid = new System.Guid("dc0e6f3e-46df-58ec-95a1-0a95464ccb94");
            }
            public static class TaxRemitter
            {
                public static readonly System.Guid Guid = new System.Guid("b5662c4e-d526-5a68-a230-68479ac306e6");
            }
        }
    }
    /// <summary>
    /// Every identifier in this group, the dictionary's and both elements', is a copy of the
    /// repository's.
    /// </summary>
    public static class AttachmentContentFormats
    {
        public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentFormats.Guid;
        public static class Elements
        {
            public static class PdfFormat
            {
                public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentFormats.Elements.PdfFormat.Guid;
            }
            public static class XmlFormat
            {
                public static readonly System.Guid Guid = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentFormats.Elements.XmlFormat.Guid;
            }
        }
    }
}
