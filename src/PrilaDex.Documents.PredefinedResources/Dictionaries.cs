namespace PrilaDex.Documents.PredefinedResources.Dictionaries
{
    // Built-in dictionaries of the documents repository (statuses, status types, link types, subject
    // roles, actions, attachment content types and formats, the document types tree) and their built-in
    // elements. The installer and the document type plugins key their entries by these identifiers.
    // Identifier values are this build's own (UUIDv5 of "prila-dex:" + the full dotted path).
    public static class States
    {
        public static readonly System.Guid Guid = new System.Guid("46d92b02-4fc2-559d-a773-5409005b8607");
    }
    public static class StateTypes
    {
        public static readonly System.Guid Guid = new System.Guid("1cbbcb2e-34d3-525e-80bf-bea6630a46de");
    }
    public static class LinkTypes
    {
        public static readonly System.Guid Guid = new System.Guid("51b8971d-8f4a-59ad-840e-4f5cfd7fcaaf");
    }
    public static class SubjectRoles
    {
        public static readonly System.Guid Guid = new System.Guid("6aa7fb67-d0a1-52c2-a03f-bc55d30391ba");
    }
    public static class Actions
    {
        public static readonly System.Guid Guid = new System.Guid("f741f9ae-e176-592e-9925-c2143a70cd52");
    }
    public static class AttachmentContentTypes
    {
        public static readonly System.Guid Guid = new System.Guid("9fe2a5ae-c0e8-5983-ac05-c0ae1cb5f500");
        public static class Elements
        {
            public static class DocumentData
            {
                public static readonly System.Guid Guid = new System.Guid("eb49a4d4-3f65-58f4-8651-8a63961b8966");
            }
            public static class DocumentVisualisation
            {
                public static readonly System.Guid Guid = new System.Guid("7a70cc30-fc8a-5b29-893e-699e50aa3ae0");
            }
            public static class XmlDisplayDocumentType
            {
                public static readonly System.Guid Guid = new System.Guid("b00cfec6-ee8f-55b0-8f38-01c488e6646f");
            }
            public static class XmlDisplayDocumentTypeFilter
            {
                public static readonly System.Guid Guid = new System.Guid("5c1b3960-071a-5420-a4fb-841687fca5a7");
            }
        }
    }
    public static class AttachmentContentFormats
    {
        public static readonly System.Guid Guid = new System.Guid("02030899-903c-545c-bd9d-0252733fc97b");
        public static class Elements
        {
            public static class PdfFormat
            {
                public static readonly System.Guid Guid = new System.Guid("6867a32d-5cdb-55cf-a919-472435a59d26");
            }
            public static class XmlFormat
            {
                public static readonly System.Guid Guid = new System.Guid("61c93a8f-99a8-5207-8ad6-56c5672da232");
            }
        }
    }
    public static class DocumentsTypes
    {
        public static readonly System.Guid Guid = new System.Guid("a996afc4-8a56-5bf0-8ca1-de1c496c8df5");
        public static class Elements
        {
            public static class Root
            {
                public static readonly System.Guid Guid = new System.Guid("55cf1a5c-ae83-5f9f-9e2f-71eb334287a1");
            }
        }
    }
}
