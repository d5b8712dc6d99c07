using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.Tools;
using PrilaDex.Users.Interfaces.Services;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>
    /// The base of the DTO wrappers that stand for an element of the form data with fields of its own.
    /// Its custom fields are the dimensions of the classification that its data metadata names
    /// (attribute CustomFieldsDefinitionId); each one's value is the element CF_&lt;symbol&gt; below the DTO's element.
    /// </summary>
    public abstract class MetadataDTOWrapper : TypeWrapper
    {
        /// <summary>True once a field of the form was written after its data was taken.</summary>
        public bool IsChanged
        {
            get { return MetadataService.IsChanged; }
        }

        public const string CustomFieldPrefix = "CF_";
        public const string CustomFieldsDefinitionIdName = "CustomFieldsDefinitionId";

        /// <summary>The attribute by which the form marks an item it sends as new, modified or deleted.</summary>
        public const string ModificationStatusName = "ModificationStatus";

        /// <summary>The attribute of the data's root by which the form tells which items it sent (DataTransferMode).</summary>
        public const string DataTransferModeName = "DataTransferMode";

        private static readonly XName NilName = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance") + "nil";

        private readonly Dictionary<string, List<IClasificationDimension>> customFieldDimensions = new Dictionary<string, List<IClasificationDimension>>();

        /// <summary>True when no error message was raised on this DTO or its fields.</summary>
        public abstract bool Validate();

        public abstract OperationResult ExecuteOperation(string operationName, ExecuteOperationArgs operationArgs);

        /// <summary>
        /// How the DTO's element differs from the data as it was taken: the status the form marked on
        /// it, else New when the data had no such element (or it has no record Id yet), Modification
        /// when its content differs, null when it is unchanged.
        /// </summary>
        public XmlElementChangeType? GetModificationStatus()
        {
            var element = GetElement(false);
            if (element == null)
                return null;
            var marked = (string)element.Attribute(ModificationStatusName);
            if (!string.IsNullOrEmpty(marked))
                return (XmlElementChangeType)Enum.Parse(typeof(XmlElementChangeType), marked, true);
            var original = OriginalElement(this);
            if (original == null)
                return XmlElementChangeType.New;
            return XNode.DeepEquals(original, element) ? (XmlElementChangeType?)null : XmlElementChangeType.Modification;
        }

        /// <summary>Which items the form sent with the data; Full when the data does not say.</summary>
        public DataTransferMode GetDataTransferMode()
        {
            var mode = (string)MetadataService.XmlData.Root?.Attribute(DataTransferModeName);
            return string.IsNullOrEmpty(mode) ? DataTransferMode.Full : (DataTransferMode)Enum.Parse(typeof(DataTransferMode), mode, true);
        }

        /// <summary>The custom fields of the classification given (by default the one the DTO's data metadata names).</summary>
        public List<CustomFieldDefinition> GetCustomFieldsDefinitions(string customFieldsDefinitionId = null)
        {
            return CustomFieldDimensions(customFieldsDefinitionId).Select(d => new CustomFieldDefinition
            {
                Id = d.Id?.IntId ?? 0,
                Symbol = d.Symbol,
                IsReadOnly = CustomField<object>(d.Symbol).IsReadOnly
            }).ToList();
        }

        /// <summary>The fields of the custom fields (see GetCustomFieldsDefinitions).</summary>
        public IEnumerable<IMetadataDTOWrapper> GetCustomFields(string customFieldsDefinitionId)
        {
            return CustomFieldDimensions(customFieldsDefinitionId).Select(d => (IMetadataDTOWrapper)CustomField<object>(d.Symbol)).ToList();
        }

        /// <summary>The field of the custom field with the symbol; null when the DTO has no such custom field.</summary>
        public ISimpleTypeWrapper<T> GetCustomFieldBySymbol<T>(string symbol)
        {
            return CustomFieldDimensions(null).Any(d => d.Symbol == symbol) ? CustomField<T>(symbol) : null;
        }

        /// <summary>
        /// The value of the custom field with the symbol: its text, or, with asText false, the value
        /// of the field's type (as it is stored); null when it has none.
        /// </summary>
        public object GetCustomFieldValueBySymbol(string symbol, bool asText = true)
        {
            var element = GetElement(false)?.Element(CustomFieldName(symbol));
            if (element == null || (bool?)element.Attribute(NilName) == true || element.Value.Length == 0)
                return null;
            var dimension = asText ? null : CustomFieldDimensions(null).FirstOrDefault(d => d.Symbol == symbol);
            return dimension == null ? element.Value : XmlConverter.ToType(element.Value, FClasifications.DimColumnDataType(dimension));
        }

        public IEnumerable<DictionaryElement> GetDictionaryElements(string dictionaryName)
        {
            return GetDictionaryElements(dictionaryName, false, false);
        }

        /// <summary>
        /// The elements of a trade dictionary (with forCurrentUser, only those the logged-on user may
        /// use) or else of the common dictionary of that shortcut (with readExtendedAttributes, with
        /// their extended attributes); null when the DTO has no services.
        /// </summary>
        public IEnumerable<DictionaryElement> GetDictionaryElements(string dictionaryName, bool forCurrentUser, bool readExtendedAttributes)
        {
            var services = (this as ComplexTypeWrapper)?.ServiceFactory;
            if (services == null)
                return null;
            var tradeDictionaries = services.Resolve<ITradeDictionaryElementsService>();
            if (tradeDictionaries.IsDictionaryServiced(dictionaryName))
            {
                var userId = forCurrentUser ? services.Resolve<ILoginService>().CurrentUser?.Id : null;
                return tradeDictionaries.GetElements(dictionaryName, userId).ToList();
            }
            return services.Resolve<IDictionaryElementsRepository>().GetElements(dictionaryName, readExtendedAttributes)?.ToList();
        }

        /// <summary>The element name of a custom field: CF_ and the symbol's letters, digits, '_', '.' and '-'.</summary>
        public static string CustomFieldName(string symbol)
        {
            return CustomFieldPrefix + new string((symbol ?? string.Empty).Where(c => char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '-').ToArray());
        }

        private SimpleTypeWrapper<T> CustomField<T>(string symbol)
        {
            return new SimpleTypeWrapper<T> { ElementName = CustomFieldName(symbol), Parent = this };
        }

        private List<IClasificationDimension> CustomFieldDimensions(string customFieldsDefinitionId)
        {
            var id = customFieldsDefinitionId ?? DataCustomFieldsDefinitionId();
            if (!Guid.TryParse(id, out var clasificationGuid))
                return new List<IClasificationDimension>();
            if (!customFieldDimensions.TryGetValue(id, out var dimensions))
            {
                FClasifications.GetClasification(new CIdentifier(clasificationGuid), out IClasification clasification);
                dimensions = clasification?.ClasificationDef?.ClasificationDimensions ?? new List<IClasificationDimension>();
                customFieldDimensions[id] = dimensions;
            }
            return dimensions;
        }

        /// <summary>The CustomFieldsDefinitionId of the data metadata of the DTO's data name (its class's element name).</summary>
        private string DataCustomFieldsDefinitionId()
        {
            var dataMetadata = (this as ComplexTypeWrapper)?.ServiceFactory?.Resolve<IDataMetadataService>()
                .GetDataMetadataXDoc(ComplexTypeWrapper.DefaultElementName(GetType()));
            return (string)dataMetadata?.Root?.Attribute(CustomFieldsDefinitionIdName);
        }

        /// <summary>The element at the wrapper's place in the data as it was taken; an item with a record Id is found by its Id.</summary>
        private static XElement OriginalElement(IMetadataDTOWrapper wrapper)
        {
            if (wrapper.Parent == null)
                return wrapper.MetadataService.OriginalXmlData.Root;
            var parent = OriginalElement(wrapper.Parent);
            var own = (wrapper as TypeWrapper)?.GetElement(false);
            if (parent == null || own == null)
                return null;
            var siblings = parent.Elements(wrapper.ElementName).ToList();
            var id = own.Element("Id");
            if (id != null)
                return id.Value.Length == 0 || id.Value == "0" ? null : siblings.FirstOrDefault(s => (string)s.Element("Id") == id.Value);
            var position = wrapper.Position ?? 1;
            return siblings.Count >= position ? siblings[position - 1] : null;
        }
    }
}
