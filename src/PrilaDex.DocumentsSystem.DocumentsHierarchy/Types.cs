/*
 * Turns a document type Guid into a display name, and holds the fixed Guid of each node of the
 * document types tree as nested static classes. The nesting mirrors the tree: Own, Foreign, Others
 * and Jpk sit at the top, and Own.Declarations.Zus.Financial.Dra lies four levels under Own. The
 * two lookup methods both ask FDocumentsTypes for the type with the given Guid and differ only in
 * whether they prefer its Name or its Text. Both fall back to the Guid's own string when no type
 * comes back, so an unknown id never yields null.
 */
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.DocumentsHierarchy
{
    // Fixed identifiers of the document types tree. Values are this build's own: UUIDv5 of "prila-dex:"
    // + the full dotted path.
    public static class Types
    {
        /// <summary>
        /// Name of the document type with this identifier, as registered in the document types
        /// repository; the identifier itself when no such type is registered.
        /// </summary>
        public static string GetTypeDescriptionByIdentifier(System.Guid typeId)
        {
            // The type comes back through the out parameter, and this method reads nothing else
            // from the call; a null there is treated as an id with no registered type.
            IDocumentsType type;
            FDocumentsTypes.GetDocumentsType(new CIdentifier(typeId), out type);
            // Unknown id: the Guid's default hyphenated hex form is returned, so the caller still
            // has text to show.
            if (type == null)
                return typeId.ToString();
            // Name wins, and Text is used only when Name is null or empty. Text is returned as it
            // is, so a registered type with neither value yields Text's own null or empty string.
            return string.IsNullOrEmpty(type.Name) ? type.Text : type.Name;
        }

        /// <summary>
        /// Text of the document type with this identifier, as shown while its documents are processed
        /// (sent, signed); the type name when it has no text.
        /// </summary>
        public static string GetProcessingTypeDescriptionByIdentifier(System.Guid typeId)
        {
            IDocumentsType type;
            FDocumentsTypes.GetDocumentsType(new CIdentifier(typeId), out type);
            if (type == null)
                return typeId.ToString();
            // Same lookup as GetTypeDescriptionByIdentifier with the preference reversed. For a
            // type with Name "X" and Text "Y" this returns "Y" where the other returns "X"; when
            // Text is empty, both return "X".
            return string.IsNullOrEmpty(type.Text) ? type.Name : type.Text;
        }

        /// <summary>
        /// Each node has its own unrelated Guid, so a child's Guid neither contains nor can be
        /// derived from its parent's. Code that needs the parent has to name it separately.
        /// </summary>
        public static class Own
        {
            public static readonly System.Guid Guid = new System.Guid("1615764f-a6f0-50d9-a80b-8c26f1283ed8");
            public static class SaleDocuments
            {
                public static readonly System.Guid Guid = new System.Guid("b6e7b069-f2c7-57da-9ed6-87bfd3a08569");
            }
            public static class OwnOrders
            {
                public static readonly System.Guid Guid = new System.Guid("4763c9bb-a5da-5372-8138-3e59fed717d8");
            }
            public static class OwnWarehouseDocuments
            {
                public static readonly System.Guid Guid = new System.Guid("96f0eec5-a537-5b7c-98a0-711aacf9d098");
            }
            /// <summary>
            /// Declarations splits into Tax, which is a leaf, and Zus, which branches into
            /// Financial with six leaves and Notification with seven.
            /// </summary>
            public static class Declarations
            {
                public static readonly System.Guid Guid = new System.Guid("959545a5-f6dc-508e-9f18-a31e12c83cd7");
                public static class Tax
                {
                    public static readonly System.Guid Guid = new System.Guid("568e98ce-19df-5266-8345-249aed18d0e0");
                }
                public static class Zus
                {
                    public static readonly System.Guid Guid = new System.Guid("a50d9251-4e23-5271-acf9-545a3fca1e34");
                    public static class Financial
                    {
                        public static readonly System.Guid Guid = new System.Guid("e216bcd2-4ee9-55f7-a519-9be9923058e8");
                        public static class Dra
                        {
                            public static readonly System.Guid Guid = new System.Guid("4f9970d4-5bc4-5e73-a8e3-aeae9261bb48");
                        }
                        public static class Rca
                        {
                            public static readonly System.Guid Guid = new System.Guid("01bb25cd-88df-5d32-b981-21b2a8d48944");
                        }
                        public static class Ria
                        {
                            public static readonly System.Guid Guid = new System.Guid("57971149-2097-5924-b35a-e41eb46f51f5");
                        }
                        public static class Rpa
                        {
                            public static readonly System.Guid Guid = new System.Guid("9d8d3919-38dd-5fe3-8564-e1cc3528002a");
                        }
                        public static class Rsa
                        {
                            public static readonly System.Guid Guid = new System.Guid("8a1678bc-4286-5f8b-8ae9-443886fded16");
                        }
                        public static class Rza
                        {
                            public static readonly System.Guid Guid = new System.Guid("cb0154bb-88ef-5fd8-8416-e0062a3ad392");
                        }
                    }
                    public static class Notification
                    {
                        public static readonly System.Guid Guid = new System.Guid("42ec4d62-6dee-5596-9a53-d195554394e0");
                        public static class Osw
                        {
                            public static readonly System.Guid Guid = new System.Guid("57421fd2-d3db-5ff7-8d91-1ffc70443ce7");
                        }
                        public static class Zcna
                        {
                            public static readonly System.Guid Guid = new System.Guid("a2b2bc87-eef0-5102-acae-8df707cbac35");
                        }
                        public static class Ziua
                        {
                            public static readonly System.Guid Guid = new System.Guid("27ea4a45-dbd8-5af2-a4ed-73d3208986ec");
                        }
                        public static class Zswa
                        {
                            public static readonly System.Guid Guid = new System.Guid("bd519a17-387f-58e7-8615-e59719ca3bf1");
                        }
                        public static class Zua
                        {
                            public static readonly System.Guid Guid = new System.Guid("cfa8e90d-1beb-5218-8505-6dd9a17a269f");
                        }
                        public static class Zwua
                        {
                            public static readonly System.Guid Guid = new System.Guid("01ff902a-f105-5378-9f32-3730c544996b");
                        }
                        public static class Zza
                        {
                            public static readonly System.Guid Guid = new System.Guid("e1778fdd-a19d-59f1-a832-5e8bc4351255");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Foreign has only two children, PurchaseDocuments and ForeignOrders, with no deeper
        /// levels.
        /// </summary>
        public static class Foreign
        {
            public static readonly System.Guid Guid = new System.Guid("09de80e5-e74d-5459-90cc-18e05dba40e9");
            public static class PurchaseDocuments
            {
                public static readonly System.Guid Guid = new System.Guid("4be31a90-f441-52e7-8e81-0c9ee0dc3c5b");
            }
            public static class ForeignOrders
            {
                public static readonly System.Guid Guid = new System.Guid("2e71adef-c545-5bfd-b97f-604578ee2650");
            }
        }
        public static class Others
        {
            public static readonly System.Guid Guid = new System.Guid("4afc0995-b1de-5d15-9529-2bdcb03e77b8");
            /// <summary>
            /// Others is the only branch whose nodes also carry a Symbol, and each Symbol equals
            /// its class name. Being const, these strings are copied into calling assemblies at
            /// compile time, so changing one takes effect there only after those assemblies are
            /// rebuilt.
            /// </summary>
            public const string Symbol = "Others";
            public static class SendingInvoicesAgreements
            {
                public static readonly System.Guid Guid = new System.Guid("1812af36-40c6-5b71-8de7-b26bdafff3a7");
                public const string Symbol = "SendingInvoicesAgreements";
            }
            public static class UnknownDocuments
            {
                public static readonly System.Guid Guid = new System.Guid("11ccc5d2-2006-562a-b5e2-295e3ad596a9");
                public const string Symbol = "UnknownDocuments";
            }
        }
        /// <summary>
        /// Jpk has a single child, JpkVat7.
        /// </summary>
        public static class Jpk
        {
            public static readonly System.Guid Guid = new System.Guid("86327409-79c9-5b2a-b0c3-53b1e4d0a1bf");
            public static class JpkVat7
            {
                public static readonly System.Guid Guid = new System.Guid("3bde2358-f13d-57a6-9734-9b9e0d9e051e");
            }
        }
    }
}
