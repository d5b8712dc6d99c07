/*
 * Connects a pair of business documents to an XSLT transform. As a data provider it supplies the
 * source document's XML as input, along with named parameters. As an extension object it lets the
 * stylesheet read and write document fields by XPath. SourceType, TargetType, the documents and
 * OperationArgs must be set before Register, because Register and the field methods read them.
 * Reads and writes go to the target document when one is set, otherwise to the source. Writes
 * convert the stylesheet's string to the field's generic type, optionally through a dictionary
 * lookup. UnRegister drops both documents but keeps the Parameters dictionary.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.Tools;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Implements both interfaces on one object: Extension returns this, so the provider and the
    /// extension share the same document and parameter state.
    /// </summary>
    public class XsltDocumentExtension : IXslTransformDataProvider, IXslTransformExtension
    {
        private readonly IDataToValuesService _dataToValuesService;
        private readonly SaleDocumentOssDataOperationsService _ossService;
        private readonly IAccountingSchemeRepository _accountingSchemeRepository;

        /// <summary>
        /// Document read by GetSourceValue and used as the transform input; also the fallback for
        /// Document when TargetDocument is null.
        /// </summary>
        internal BaseDocument SourceDocument { get; set; }

        internal BaseDocument TargetDocument { get; set; }

        /// <summary>
        /// Passed to the stylesheet as the SourceTypeCode parameter by its enum name.
        /// </summary>
        internal DocumentTypeEnum SourceType { get; set; }

        /// <summary>
        /// Serialized through TransformDocumentType into the Type parameter; it must be set before
        /// Register, or Construct dereferences null.
        /// </summary>
        internal DocumentType TargetType { get; set; }

        /// <summary>
        /// Passed to field change notifications and to AddNewPosition. It is also the one-time seed
        /// of Parameters, so it must be set before Parameters is first read.
        /// </summary>
        internal ExecuteOperationArgs OperationArgs { get; set; }

        /// <summary>
        /// Returns the document XML as an XDocument. When GetXmlData yields some other object, a
        /// new XDocument is parsed from its text, so edits made through ReplaceFields or
        /// CopyDocumentPosition act on that parsed instance.
        /// </summary>
        private XDocument GetXData(BaseDocument doc)
        {
            if (doc == null)
                return null;
            var xml = doc.MetadataService.GetXmlData();
            return xml as XDocument 
                ?? XDocument.Parse(xml?.ToString());
        }

        /// <summary>
        /// Target of every write and of GetValue: the target document if set, otherwise the source.
        /// </summary>
        private BaseDocument Document => TargetDocument ?? SourceDocument;
        private const string SourceTypeCodeParam = "SourceTypeCode";
        private const string TypeParam = "Type";
        private const string NamespaceUri = "urn:hmf-document-extensions";
        /// <summary>
        /// Only operation parameters whose keys start with this prefix are exposed to the
        /// stylesheet. SaveParameter, RestoreParameter and DeleteParameter add it to the names they
        /// receive.
        /// </summary>
        private const string ParameterPrefix = "XsltDocumentExtension_";

        /// <summary>
        /// Lazily built cache behind Parameters; null means not yet seeded.
        /// </summary>
        private Dictionary<string, object> _Parameters;

        public XsltDocumentExtension(IDataToValuesService dataToValuesService, 
                                     SaleDocumentOssDataOperationsService ossService,
                                     IAccountingSchemeRepository accountingSchemeRepository)
        { 
            _dataToValuesService = dataToValuesService;
            _ossService = ossService;
            _accountingSchemeRepository = accountingSchemeRepository;
        }

        /// <summary>
        /// Element name of the source document when it is a metadata wrapper, otherwise null.
        /// </summary>
        public string Type => (SourceDocument as MetadataDTOWrapper)?.ElementName;

        public XDocument InputData => GetXData(SourceDocument);

        public IXslTransformExtension Extension => this;

        /// <summary>
        /// Built on first access and reused afterwards, so later changes to OperationArgs are not
        /// picked up. When OperationArgs is null the dictionary starts empty.
        /// </summary>
        public Dictionary<string, object> Parameters
        {
            get
            {
                if (_Parameters == null)
                {
                    _Parameters = new Dictionary<string, object>();
                    if (OperationArgs != null)
                    {
                        // Keys keep their prefix. For example, "XsltDocumentExtension_X" is stored
                        // under that full key and can be read back with RestoreParameter("X",
                        // ...).
                        foreach (var param in OperationArgs.OperationParams.Where(x => x.Key.StartsWith(ParameterPrefix)))
                            _Parameters[param.Key] = param.Value;
                    }
                }

                return _Parameters;
            }
        }

        /// <summary>
        /// Both parameters and the extension object use NamespaceUri, so the stylesheet must bind
        /// that URI to a prefix to reach them.
        /// </summary>
        public void Register(IXslTransformDataProvider dataProvider, XsltArgumentList xsltArguments)
        {
            xsltArguments.AddParam(SourceTypeCodeParam, NamespaceUri, SourceType.ToString());
            // Passed as an XPathNavigator over the root of the serialized TransformDocumentType,
            // so the stylesheet can select its child values as nodes.
            xsltArguments.AddParam(TypeParam, NamespaceUri, GetDocumentTypeParameter(TargetType));
            xsltArguments.AddExtensionObject(NamespaceUri, this);
        }

        /// <summary>
        /// Clears only the document references and returns the result unchanged. After this,
        /// Document is null, so getters return empty strings and setters change nothing.
        /// </summary>
        public XDocument UnRegister(XDocument xsltResultData)
        {
            SourceDocument = null;
            TargetDocument = null;
            return xsltResultData;
        }

        /// <summary>
        /// Replaces the target's XML with the source's XML wholesale. It requires both documents to
        /// have the same runtime type and throws otherwise.
        /// </summary>
        public string CopyAllData()
        {
            if (TargetDocument.GetType() != SourceDocument.GetType())
                throw new Exception("CopyAllData() jest możliwe tylko dla takich samych typów obiektów");

            TargetDocument.MetadataService.SetXmlData(
                SourceDocument.MetadataService.GetXmlData());
            // Returns an empty string so a call from the stylesheet adds no text to the output.
            return string.Empty;
        }

        public string GetSourceValue(string xPath)
        {
            var doc = GetXData(SourceDocument);
            return doc != null
                ? _dataToValuesService.GetValueByXPath(doc, xPath, typeof(string))?.ToString() ?? string.Empty
                : string.Empty;
        }

        /// <summary>
        /// Reads from the target when set, otherwise the source. A missing document or a null
        /// result yields an empty string.
        /// </summary>
        public string GetValue(string xPath)
        {
            var doc = GetXData(Document);
            return doc != null
                ? _dataToValuesService.GetValueByXPath(doc, xPath, typeof(string))?.ToString() ?? string.Empty
                : string.Empty;
        }

        /// <summary>
        /// Passes a null value, which makes the private SetValue reassign the field's current value
        /// with change notification forced on.
        /// </summary>
        public string SetModify(string xPath)
        {
            return SetValue(xPath, null, isDictionary: false, string.Empty);
        }

        /// <summary>
        /// Skips the write when the current string equals the new one. For example, with "5"
        /// stored, SetValue(path, "5") returns "5" without notifying. A null value is compared
        /// against the empty-string result of GetValue, so it is written as an empty string.
        /// </summary>
        public string SetValue(string xPath, string value)
        {
            return GetValue(xPath) == value
                ? value
                : SetValue(xPath, string.IsNullOrEmpty(value) ? string.Empty : value, isDictionary: false, null);
        }

        /// <summary>
        /// Unlike the two-argument overload, this always writes, and false selects a plain SetValue
        /// with no change notification.
        /// </summary>
        public string SetValue(string xPath, string value, bool setValueWithValueChanged)
        {
            return SetValue(xPath, string.IsNullOrEmpty(value) ? string.Empty : value, isDictionary: false, null, setValueWithValueChanged);
        }

        /// <summary>
        /// Writes straight into the XML through the data service, bypassing typed fields and
        /// notifications. It returns the value on success and an empty string on failure.
        /// </summary>
        public string SetRawValue(string xPath, string value)
        {
            var doc = GetXData(Document);
            return _dataToValuesService.SetValueByXPath(doc, xPath, value)
                ? value
                : string.Empty;
        }

        public string SetDictionaryValue(string xPath, string value, string propertyName)
        {
            return SetValue(xPath, value, isDictionary: true, propertyName);
        }

        public void SaveParameter(string name, string value)
        {
            Parameters[ParameterPrefix + name] = value;
        }

        /// <summary>
        /// A stored null comes back as "". A missing key gives defaultValue, or "" when that is
        /// null too.
        /// </summary>
        public string RestoreParameter(string name, string defaultValue) => Parameters.TryGetValue(ParameterPrefix + name, out var value)
                ? value?.ToString() ?? ""
                : defaultValue ?? "";

        public void DeleteParameter(string name)
        {
            Parameters.Remove(ParameterPrefix + name);
        }

        public bool IsField(string xPath)
             => Document?.GetFieldByPath(xPath) is object;

        /// <summary>
        /// Returns the XPath of the newly added position, or an empty string when nothing was
        /// added.
        /// </summary>
        public string AddNewPosition(XPathNavigator sourcePosition)
        {
            if (Document != null)
            {
                int docCount = Document.DocumentPositions.Count;
                // With no source node or an empty one, the document creates a default position.
                // Otherwise the source node's element children become a new position element.
                if (string.IsNullOrEmpty(sourcePosition?.InnerXml))
                {
                    Document?.AddNewPosition(OperationArgs);
                }
                else
                {
                    CopyDocumentPosition(sourcePosition);
                }

                // Success is judged by the position count growing, after which the last position
                // is taken as the new one.
                return Document.DocumentPositions.Count > docCount 
                    ? ((MetadataDTOWrapper)Document.DocumentPositions.Get<BasePosition>(Document.DocumentPositions.Count - 1)).XPath ?? string.Empty
                    : string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Removes every child node of the target element, then copies in the element children of
        /// the source. Nothing happens if the path finds no element.
        /// </summary>
        public void ReplaceFields(string xTargetPath, XPathNavigator source)
        {
            var xTarget = GetXData(Document)?.GetElement(xTargetPath);
            if (xTarget != null)
            {
                xTarget.RemoveNodes();
                CopyFields(xTarget, source);
            }
        }

        /// <summary>
        /// Finds the typed field by path and returns its resulting value as a string, or an empty
        /// string when no field matches.
        /// </summary>
        private string SetValue(string xPath, string value, bool isDictionary, string propertyName, bool setValueWithValueChanged = true)
        {
            var field = Document?.GetFieldByPath(xPath);
            if (field != null)
            {
                // The field's runtime type is expected to be generic, and its first type argument
                // is the type values are converted to.
                var valueType = field.GetType().GetGenericArguments()[0];
                // A null value means "mark modified": the current value is set again with
                // notification.
                if (value == null)
                {
                    SetValueWithValueChanged(field, field.Value, true);
                }
                else if(isDictionary)
                {
                    SetDictionaryValue(field, value, valueType, propertyName, setValueWithValueChanged);
                }
                else
                {
                    var newValue = XmlConverter.ToType(value, valueType);
                    SetValueWithValueChanged(field, newValue, setValueWithValueChanged);
                }
            }

            return field?.Value?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Takes dynamic arguments so the call binds at runtime to the field's generic
        /// SetValueWithValueChanged or SetValue.
        /// </summary>
        private void SetValueWithValueChanged(dynamic field, dynamic value, bool setValueWithValueChanged)
        {
            if (setValueWithValueChanged)
            {
                field.SetValueWithValueChanged(value, OperationArgs);
                return;
            }

            field.SetValue(value);
        }

        private void SetDictionaryValue(dynamic field, string value, dynamic valueType, string dictionaryProperty, bool setValueWithValueChanged)
        {
            // Without a property name, the value is taken as the display text. The field's current
            // value is then reassigned so the change is pushed through the setter.
            if (string.IsNullOrEmpty(dictionaryProperty))
            {
                field.DisplayValue = value;
                SetValueWithValueChanged(field, field.Value, setValueWithValueChanged);
                return;
            }

            if ((field.DictionaryData as IEnumerable<DictionaryElement>) is IEnumerable<DictionaryElement> dict)
            {
                // The first element's runtime type is used to find the property named by
                // dictionaryProperty. If the dictionary is empty or the property does not exist,
                // the field is left untouched.
                var element = dict.FirstOrDefault();
                var prop = element?.GetType().GetProperty(dictionaryProperty);
                if (prop != null)
                {
                    // Matches by comparing each element's property, as a string, to the value,
                    // case-sensitively. With no match, element is null and the field is reset to
                    // its default.
                    element = dict.FirstOrDefault(x => string.Equals(prop.GetValue(x)?.ToString(), value));
                    SetValueByDictionaryElement(field, element, valueType, setValueWithValueChanged);
                }    
            }
        }

        /// <summary>
        /// Copies the element's ValueMember property, converted to the field type, into the field.
        /// If the element has no such property, nothing is written.
        /// </summary>
        private void SetValueByDictionaryElement(dynamic field, DictionaryElement element, dynamic valueType, bool setValueWithValueChanged)
        {
            if (element != null)
            {
                dynamic dictPropertyType = element.GetType().GetProperty(field.ValueMember);
                if (dictPropertyType != null)
                {
                    var value = XmlConverter.ToType(dictPropertyType.GetValue(element)?.ToString(), valueType);
                    SetValueWithValueChanged(field, value, setValueWithValueChanged);
                    return;
                }
            }
            else
            {
                SetValueWithValueChanged(field, GetDefaultValue(valueType), setValueWithValueChanged);
            }
        }

        /// <summary>
        /// Returns what an unset field of that type holds, for example 0 for int and null for
        /// string or int?.
        /// </summary>
        private dynamic GetDefaultValue(dynamic type)
        {
            return type.IsValueType
                ? Activator.CreateInstance(type)
                : null;
        }

        private object GetDocumentTypeParameter(DocumentType baseType)
        {
            var obj = new TransformDocumentType();
            obj.Construct(baseType, _accountingSchemeRepository);
            var xml = obj.ToXml();
            // XsltArgumentList accepts an XPathNavigator as a parameter value, which is why the
            // XML is parsed and the root navigator returned rather than the string.
            return XDocument.Parse(xml).Root.CreateNavigator();
        }

        private void CopyFields(XElement target, XPathNavigator source)
        {
            XPathNodeIterator enumerator = source.SelectChildren(XPathNodeType.Element);
            while (enumerator.MoveNext())
            {
                // Each element child is parsed from its outer XML, so copied elements are
                // independent of the source navigator. Text and comment children are skipped.
                var xmlField = XElement.Parse(enumerator.Current.OuterXml);
                target.Add(xmlField);
            }
        }

        private void CopyDocumentPosition(XPathNavigator sourcePosition)
        {
            var xDoc = GetXData(Document);
            // Locates the XML element that holds the position collection. If it is missing,
            // nothing is added, and AddNewPosition then returns an empty string.
            var xReferenceDoc = xDoc?.GetElement(((IMetadataDTOWrapper)Document.DocumentPositions).XPath);

            if (xReferenceDoc != null)
            {
                var positionRef = new XElement(Document.DocumentPositions.collectionElementName);
                CopyFields(positionRef, sourcePosition);
                xReferenceDoc.Add(positionRef);
            }
        }

        /// <summary>
        /// Acts only when the target document is a SaleDocument; otherwise it does nothing.
        /// </summary>
        public void SetDeliveryCountry()
        {
            var doc = TargetDocument as SaleDocument;
            if (doc != null)
            {
                _ossService.SetDeliveryCountry(doc);
            }
        }

        #region TransformDocumentType

        /// <summary>
        /// Flat copy of a document type's settings, serialized to XML for the stylesheet's Type
        /// parameter. Nullable sources are turned into plain values.
        /// </summary>
        public class TransformDocumentType
        {
            public TransformDocumentType() { }

            public void Construct(DocumentType type, IAccountingSchemeRepository accountingSchemeRepository)
            {
                Id = type.Id;
                Type = (short)type.Type;
                BaseType = (short)type.BaseType;
                Code = type.Type.ToString();
                // A missing InRegisterDate becomes 0.
                InRegisterDate = type.InRegisterDate.HasValue ? (int)type.InRegisterDate.Value : default(int);
                IsOssProcedure = type.IsOssProcedure;
                IsNonPayerContractorDocument = type.IsNonPayerContractorDocument;
                IsSmeProcedure = type.IsSmeProcedure;
                Flag = type.Flag;
                // Keeps the lowest bit of Flag. For example, Flag 65 gives 1 and Flag 64 gives 0.
                FiscalizationState = (short)(type.Flag % 2);
                // Null when the repository finds no scheme for the id, and an empty string when
                // the type has no scheme id.
                AccountingPattern = type.AccountingSchemaId.HasValue 
                    ? accountingSchemeRepository.GetById(type.AccountingSchemaId.Value)?.Shortcut
                    : string.Empty;
                JpkKind = type.jpkRodzaj;
                JpkV7Initial = type.JpkV7Initial;
                // Missing register ids become 0, so the stylesheet cannot tell "unset" from id 0.
                RegisterIdOO = type.RegisterIdOO ?? default(int);
                RegisterIdNp = type.RegisterIdNp ?? default(int);
                RegisterIdSme = type.RegisterIdSme ?? default(int);
                RegisterIdAccured = type.RegisterIdAccured ?? default(int);
                RegisterId = type.RegisterId ?? default(int);
                IsIssuedByBuyer = type.IsIssuedByBuyer;
                SelfTaxation = type.SelfTaxation;
                ZeroVatRate = type.ZeroVatRate;
                DeadlineDays = type.DeadlineDays;
                // Tests the bit with value 64. For example, Flag 65 gives true (65 & 64 = 64) and
                // Flag 2 gives false.
                UseAdvanceInvoice = (type.Flag & 64) == 64;
                NpTaxCategoryId = type.NpTaxCategoryId;
                ZeroTaxCategoryId = type.ZeroTaxCategoryId;
                IsFiscal = type.IsFiscal;
            }

            public int Id { get; set; }
            public short Type { get; set; }
            public short BaseType { get; set; }
            public string Code { get; set; }
            public int InRegisterDate { get; set; }
            public bool IsOssProcedure { get; set; }
            public bool IsSmeProcedure { get; set; }
            public bool IsNonPayerContractorDocument { get; set; }
            public short Flag { get; set; }
            public short FiscalizationState { get; set; }
            public string AccountingPattern { get; set; }
            public short JpkKind { get; set; }
            public string JpkV7Initial { get; set; }
            public int RegisterIdOO { get; set; }
            public int RegisterIdNp { get; set; }
            public int RegisterIdSme { get; set; }
            public int RegisterIdAccured { get; set; }
            public int RegisterId { get; set; }
            public bool IsIssuedByBuyer { get; set; }
            public bool SelfTaxation { get; set; }
            public bool ZeroVatRate { get; set; }
            public short DeadlineDays { get; set; }
            public bool UseAdvanceInvoice { get; set; }
            public int? NpTaxCategoryId { get; set; }
            public int? ZeroTaxCategoryId { get; set; }
            public bool IsFiscal { get; set; }
        }

        #endregion
    }
}
