using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Documents
{
    /// <summary>
    /// What a document feature shown in the documents list is: a stored column of the document (its kind), a
    /// feature of the type's classification (looked up by its name as the dimension symbol), or a value the list
    /// makes itself (opening the document, a preview, a linked object, an indirect search).
    /// </summary>
    public enum DisplayDocumentFeatureKind
    {
        GetErrorDefault,
        GetErrorClassification,
        HasDocumentFeature,
        IndirectSearch,
        OpenDocument,
        PreviewOpenDocument,
        LinkedObject,
        Id,
        NameOnDocumentsList,
        SymbolCategory,
        SymbolInDocument,
        PeriodKind,
        PeriodYear,
        PeriodMonth,
        CreateDate,
        Approver,
        Owner,
        LocalFirm,
        LocalBranche,
        LocalOffice,
        LocalPosition,
        RemoteFirm,
        RemoteBranche,
        RemoteOffice,
        RemotePosition,
        GeneralLedgerReceipt,
        GeneralLedgerReceiptSyncDateTime
    }

    /// <summary>Type of the value a document feature shows (and the editor a filter on it takes).</summary>
    public enum DisplayFeatureType
    {
        None,
        String,
        Decimal,
        Date,
        Boolean,
        Url,
        Document,
        Dimension,
        User,
        Contractor,
        Person,
        Employee,
        InternalStatus,
        ExternalStatus,
        CancelingStatus
    }

    /// <summary>A document feature as the documents list shows, sorts, searches and filters it.</summary>
    public interface IDisplayDocumentFeature
    {
        DisplayDocumentFeatureKind Kind { get; }
        DisplayFeatureType Type { get; }
        /// <summary>Name of the feature: its XML element name, and for classification features the dimension symbol.</summary>
        string Name { get; }
        string Text { get; }
        string ShortText { get; }
        int Width { get; }
        TextAlignment TextAlign { get; }
        bool IsVisible { get; }
        bool IsFixed { get; }
        bool IsSearchable { get; }
        bool IsSortable { get; }
        bool IsFilterable { get; }
        Guid GetFeatureIdentifier();
    }

    /// <summary>A feature whose values are the captions of an enumeration (value to caption).</summary>
    public interface IDisplayEnumFeature : IDisplayDocumentFeature
    {
        IDictionary<int, string> DisplayValues { get; }
    }

    /// <summary>A feature whose values are the elements of a dictionary.</summary>
    public interface IDisplayDictionaryFeature : IDisplayDocumentFeature
    {
        IEnumerable<CElement> Values { get; }
    }

    /// <summary>
    /// A document feature described by its values; an organisation feature (firm, branch, office, position) also
    /// names the role of the document's subject whose organisation it shows.
    /// </summary>
    public class DisplayDocumentFeature : IDisplayDocumentFeature
    {
        private readonly Guid identifier;

        public DisplayDocumentFeature(Guid identifier, DisplayDocumentFeatureKind kind, DisplayFeatureType type, string name, string text)
        {
            this.identifier = identifier;
            Kind = kind;
            Type = type;
            Name = name;
            Text = text;
        }

        public DisplayDocumentFeatureKind Kind { get; }
        public DisplayFeatureType Type { get; }
        public string Name { get; }
        public string Text { get; }
        public string ShortText { get; set; }
        public int Width { get; set; } = 100;
        public TextAlignment TextAlign { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsFixed { get; set; }
        public bool IsSearchable { get; set; } = true;
        public bool IsSortable { get; set; } = true;
        public bool IsFilterable { get; set; } = true;
        /// <summary>Role (element of the subject roles dictionary) of the subject an organisation feature refers to.</summary>
        public IIdentifier Role { get; set; }

        public Guid GetFeatureIdentifier() => identifier;
    }

    /// <summary>
    /// Gives the features a documents type shows of its documents and their values, read from a document or from
    /// the values of the feature's stored columns.
    /// </summary>
    public interface IDisplayFeatureProvider<T>
    {
        IList<IDisplayDocumentFeature> DisplayFeatures { get; }
        IDisplayFeatureValue GetFeatureValue(Guid featureId, T element);
        IDisplayFeatureValue GetFeatureValue(Guid featureId, IList<object> values);
    }
}

namespace PrilaDex.Documents
{
    /// <summary>An element of a tree (a documents type among its parents): its text, image and the element above it.</summary>
    public interface ITreeElement<T>
    {
        string Text { get; }
        System.Drawing.Image Image { get; }
        T Parent { get; }
    }
}

namespace PrilaDex.Documents
{
    /// <summary>A documents type that gives the XML schema its stored list filters are validated against.</summary>
    public interface IXmlFilterSchemaProvider
    {
        System.Xml.Schema.XmlSchema XmlFilterSchema { get; }
    }
}
