/*
 * Defines paired metadata transfer types. The wrapper classes, derived from ComplexTypeWrapper or
 * ProductFilter, expose each field as a typed wrapper fetched through GetProp with a string key
 * and a factory that builds an empty wrapper. The matching Light classes hold the same fields as
 * plain CLR values. Each Light class publishes a static Props array naming its scalar properties,
 * either its own LocalProps alone or LocalProps combined with the base class list through
 * MergeProps. Within each wrapper, the key passed to GetProp equals the XmlElement name and the
 * property name, so serialized element, wrapper key and Light property line up field by field.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class InventoryDocumentLight : BaseDocumentLight
    {
        /// <summary>
        /// DocumentPositions is a list and is not named in LocalProps, so Props covers only the
        /// thirteen scalar properties below plus those from BaseDocumentLight.Props.
        /// </summary>
        public List<InventoryPositionLight> DocumentPositions { get; set; }
        public int InventoryId { get; set; }
        public DateTime Deadline { get; set; }
        public int InventoryRegister { get; set; }
        public string AddressName { get; set; }
        public bool IsRelease { get; set; }
        public bool RelatedToForeignOrder { get; set; }
        public bool HasInternalInvoice { get; set; }
        public bool HasRelatedTradeDocuments { get; set; }
        public short SettlementMarker { get; set; }
        public short CustomSettlement { get; set; }
        public int TypeExternal { get; set; }
        /// <summary>
        /// Nullable, unlike TypeExternal, so a row can carry no external numeric id while
        /// Id2External, a string, can also be null.
        /// </summary>
        public int? IdExternal { get; set; }
        public string Id2External { get; set; }

        /// <summary>
        /// Each entry spells a property declared above; renaming a property without renaming its
        /// string leaves the name list and the class out of step.
        /// </summary>
        protected static readonly string[] LocalProps = new string[] { "InventoryId", "Deadline", "InventoryRegister", "AddressName", "IsRelease", "RelatedToForeignOrder", "HasInternalInvoice", "HasRelatedTradeDocuments", "SettlementMarker", "CustomSettlement", "TypeExternal", "IdExternal", "Id2External" };
        public static string[] Props
        {
            // Computed on every read: MergeProps runs on each access, combining these names with
            // BaseDocumentLight.Props, so nothing is cached between calls.
            get { return LightDataRow.MergeProps(LocalProps, BaseDocumentLight.Props); }
        }
    }

    public class InventoryProductFilter : ProductFilter
    {
        #region Public properties

        [XmlElement("IgnoreServices")]
        public virtual ISimpleTypeWrapper<bool> IgnoreServices
        {
            // The factory yields an empty bool wrapper for GetProp to use under the key
            // IgnoreServices, which also serves as the XML element name.
            get { return GetProp<SimpleTypeWrapper<bool>>("IgnoreServices", ()=>new SimpleTypeWrapper<bool>()); }
        }

        #endregion
    }

    public class InventoryProductFilterLight : ProductFilterLight
    {
        #region Public properties

        /// <summary>
        /// Plain bool counterpart of InventoryProductFilter.IgnoreServices, false unless set.
        /// </summary>
        public bool IgnoreServices { get; set; }

        #endregion

        #region Protected members

        protected static readonly string[] LocalProps = new string[] { "IgnoreServices" };
        /// <summary>
        /// The new modifier hides the inherited Props, so reading it through this class gives
        /// IgnoreServices together with the ProductFilterLight names.
        /// </summary>
        public static new string[] Props
        {
            get { return MergeProps(LocalProps, ProductFilterLight.Props); }
        }

        #endregion
    }

    public class IssueDocument : ComplexTypeWrapper
    {
        [XmlElement("InventoryDocumentIssueMode")]
        public virtual IDictionaryTypeWrapper<int> InventoryDocumentIssueMode
        {
            get
            {
                // The dictionary wrapper is constructed from a literal string argument passed
                // verbatim. DefinitionId and RIId below follow the same pattern with their own
                // literals.
                return GetProp<DictionaryTypeWrapper<int>>("InventoryDocumentIssueMode", () =>
                    new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdJbnZlbnRvcnlEb2N1bWVudElzc3VlTW9kZSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
            }
        }
    }

    public class IssueDocumentLight : LightDataRow
    {
        #region Public properties
        /// <summary>
        /// Holds as a plain int the value that IssueDocument exposes through a dictionary-backed
        /// wrapper.
        /// </summary>
        public int InventoryDocumentIssueMode { get; set; }

        #endregion

        #region Protected members

        protected static readonly string[] LocalProps = new string[] { "InventoryDocumentIssueMode" };
        public static new string[] Props
        {
            // Returns the static LocalProps array itself, neither merged nor copied, so only
            // InventoryDocumentIssueMode is listed and a caller that writes into the array changes
            // it for every later read.
            get { return LocalProps; }
        }

        #endregion
    }

    public class KSeFCustomizationForm : ComplexTypeWrapper
    {
        [XmlElement("CustomizationDataType")]
        public virtual ISimpleTypeWrapper<string> CustomizationDataType
        {
            get { return GetProp<SimpleTypeWrapper<string>>("CustomizationDataType", () => new SimpleTypeWrapper<string>()); }
        }
        [XmlElement("DefinitionId")]
        public virtual IDictionaryTypeWrapper<int> DefinitionId
        {
            get
            {
                // The id is an int bound to a dictionary through the literal passed to the
                // wrapper; DefinitionName is a separate string property and is not filled from
                // this id here.
                return GetProp<DictionaryTypeWrapper<int>>("DefinitionId", () =>
                    new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0N1c3RvbWl6YXRpb25EZWZpbml0aW9uc0RpY3Rpb25hcnknPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));
            }
        }
        [XmlElement("DefinitionName")]
        public virtual ISimpleTypeWrapper<string> DefinitionName
        {
            get { return GetProp<SimpleTypeWrapper<string>>("DefinitionName", () => new SimpleTypeWrapper<string>()); }
        }

        [XmlElement("RIId")]
        public virtual IDictionaryTypeWrapper<int> RIId
        {
            get
            {
                // Same construction as DefinitionId but with a different literal, so RIId is bound
                // to its own dictionary while still surfacing as an int in the Light row.
                return GetProp<DictionaryTypeWrapper<int>>("RIId", () =>
                    new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ1JJUmVnaXN0cnlEaWN0aW9uYXJ5JzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="));
            }
        }

        [XmlElement("Description")]
        public virtual ISimpleTypeWrapper<string> Description
        {
            get { return GetProp<SimpleTypeWrapper<string>>("Description", () => new SimpleTypeWrapper<string>()); }
        }
        [XmlElement("IsDisabled")]
        public virtual ISimpleTypeWrapper<bool> IsDisabled
        {
            get { return GetProp<SimpleTypeWrapper<bool>>("IsDisabled", () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("DefaultReferences")]
        public virtual ISimpleTypeWrapper<string> DefaultReferences
        {
            get { return GetProp<SimpleTypeWrapper<string>>("DefaultReferences", () => new SimpleTypeWrapper<string>()); }
        }
        [XmlElement("References")]
        public virtual ISimpleTypeWrapper<string> References
        {
            get { return GetProp<SimpleTypeWrapper<string>>("References", () => new SimpleTypeWrapper<string>()); }
        }
        /// <summary>
        /// Unlike the string-valued References and DefaultReferences around it, this field is a
        /// bool wrapper.
        /// </summary>
        [XmlElement("AppDomainReferences")]
        public virtual ISimpleTypeWrapper<bool> AppDomainReferences
        {
            get { return GetProp<SimpleTypeWrapper<bool>>("AppDomainReferences", () => new SimpleTypeWrapper<bool>()); }
        }
        [XmlElement("DefaultUsings")]
        public virtual ISimpleTypeWrapper<string> DefaultUsings
        {
            get { return GetProp<SimpleTypeWrapper<string>>("DefaultUsings", () => new SimpleTypeWrapper<string>()); }
        }
        [XmlElement("Usings")]
        public virtual ISimpleTypeWrapper<string> Usings
        {
            get { return GetProp<SimpleTypeWrapper<string>>("Usings", () => new SimpleTypeWrapper<string>()); }
        }
        /// <summary>
        /// StartCode, Code, EndCode, AdditionalCode and GeneratedCode are each independent string
        /// wrappers; nothing in this class combines them.
        /// </summary>
        [XmlElement("StartCode")]
        public virtual ISimpleTypeWrapper<string> StartCode
        {
            get { return GetProp<SimpleTypeWrapper<string>>("StartCode", () => new SimpleTypeWrapper<string>()); }
        }
        [XmlElement("Code")]
        public virtual ISimpleTypeWrapper<string> Code
        {
            get { return GetProp<SimpleTypeWrapper<string>>("Code", () => new SimpleTypeWrapper<string>()); }
        }
        [XmlElement("EndCode")]
        public virtual ISimpleTypeWrapper<string> EndCode
        {
            get { return GetProp<SimpleTypeWrapper<string>>("EndCode", () => new SimpleTypeWrapper<string>()); }
        }
        [XmlElement("AdditionalCode")]
        public virtual ISimpleTypeWrapper<string> AdditionalCode
        {
            get { return GetProp<SimpleTypeWrapper<string>>("AdditionalCode", () => new SimpleTypeWrapper<string>()); }
        }
        [XmlElement("GeneratedCode")]
        public virtual ISimpleTypeWrapper<string> GeneratedCode
        {
            get { return GetProp<SimpleTypeWrapper<string>>("GeneratedCode", () => new SimpleTypeWrapper<string>()); }
        }
        /// <summary>
        /// XmlArrayItem declares CompilationError as the item element; the same element name and
        /// type are also passed to GetProp, keeping the serializer attribute and the collection
        /// wrapper in step.
        /// </summary>
        [XmlElement("CompilationErrors")]
        [XmlArrayItem("CompilationError", typeof(CompilationError))]
        public virtual ICollectionTypeWrapper CompilationErrors
        {
            // This GetProp overload takes the item element name and item type in addition to the
            // key and the factory used by the simple wrappers.
            get { return GetProp<CollectionTypeWrapper>("CompilationErrors", "CompilationError", typeof(CompilationError), () => new CollectionTypeWrapper()); }
        }
    }

    public class KSeFCustomizationFormLight : LightDataRow
    {
        public string CustomizationDataType { get; set; }
        /// <summary>
        /// DefinitionId and RIId are plain ints here, while KSeFCustomizationForm exposes them as
        /// dictionary wrappers.
        /// </summary>
        public int DefinitionId { get; set; }
        public string DefinitionName { get; set; }
        public int RIId { get; set; }
        public string Description { get; set; }
        public bool IsDisabled { get; set; }
        public string DefaultReferences { get; set; }
        public string References { get; set; }
        public bool AppDomainReferences { get; set; }
        public string DefaultUsings { get; set; }
        public string Usings { get; set; }
        public string StartCode { get; set; }
        public string Code { get; set; }
        public string EndCode { get; set; }
        public string AdditionalCode { get; set; }
        public string GeneratedCode { get; set; }
        /// <summary>
        /// Typed as List of CompilationErrorLight, whereas the wrapper collection is declared with
        /// CompilationError items; this list is not named in LocalProps.
        /// </summary>
        public List<CompilationErrorLight> CompilationErrors { get; set; }

        /// <summary>
        /// Names the sixteen scalar properties in declaration order; CompilationErrors is the only
        /// property left out.
        /// </summary>
        protected static readonly string[] LocalProps = new string[] { "CustomizationDataType", "DefinitionId", "DefinitionName", "RIId", "Description", "IsDisabled", "DefaultReferences", "References", "AppDomainReferences", "DefaultUsings", "Usings", "StartCode", "Code", "EndCode", "AdditionalCode", "GeneratedCode" };
        /// <summary>
        /// No MergeProps call, so only the names declared in this class are exposed, unlike
        /// InventoryDocumentLight and InventoryProductFilterLight.
        /// </summary>
        public static string[] Props { get { return LocalProps; } }

    }
}
