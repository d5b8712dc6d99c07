/*
 * Adapts one display feature of a document type into a column description for a listed-detailed
 * grid, and supplies the choice lists for its combo box and yes/no editors. Most properties pass
 * straight through to the wrapped feature; Text prefers the short label, Visible is a copy the
 * grid can change internally, and FeatureType maps the feature's kind and data type to a column
 * kind. GetElements builds the key-to-label map for a combo box from the first matching source:
 * enum display values, dictionary values, or for dimension, status and Boolean features the
 * matching dimension's elements, narrowed by the document type when one was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.UI.Tools;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.ElectronicTaxDeclarations;
using static PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions;

namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>
    /// Instances made with the one-argument constructor have no document type, which turns off the
    /// status filtering and the registered-element lookup in GetElements.
    /// </summary>
    public class ListedDetailedElementFeature
        :
        IListedDetailedElementFeature,
        IComboBoxSourceFeature,
        IYesNoSourceFeature
    {
        private Guid featureGuid;
        private IDisplayDocumentFeature feature;
        private IDocumentsType documentType;
        /// <summary>
        /// Seeded from feature.IsVisible at construction and kept apart from it, so later changes
        /// through the internal setter only change this field.
        /// </summary>
        private bool visible;

        public ListedDetailedElementFeature(IDisplayDocumentFeature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            this.feature = feature;
            featureGuid = feature.GetFeatureIdentifier();
            visible = this.feature.IsVisible;
        }

        public ListedDetailedElementFeature(IDisplayDocumentFeature feature, IDocumentsType documentType)
            :
            this(feature)
        {
            this.documentType = documentType;
        }

        public IDisplayDocumentFeature Feature
        {
            get { return feature; }
        }

        public IDocumentsType DocumentType 
        { 
            get { return documentType; }
        }

        public Guid Identifier
        {
            get { return featureGuid; }
        }

        public string Text
        {
            get
            {
                string result = null;
                // An empty or null ShortText falls back to the full Text, so a feature with
                // ShortText "Amt" shows "Amt", and one with ShortText "" shows its Text.
                if (!string.IsNullOrEmpty(feature.ShortText))
                {
                    result = feature.ShortText;
                }
                else
                {
                    result = feature.Text;
                }
                return result;
            }
        }

        /// <summary>
        /// Always the full Text, unlike Text, which may be the short label.
        /// </summary>
        public string FeatureName
        {
            get { return feature.Text; }
        }

        public string XmlElementName
        {
            get { return feature.Name; }
        }

        public bool Searchable
        {
            get { return feature.IsSearchable; }
        }

        public bool Sortable
        {
            get { return feature.IsSortable; }
        }

        public bool Filterable 
        {
            get { return feature.IsFilterable; }
        }
        
        public bool Visible
        {
            get { return visible; }
            internal set { visible = value; }
        }

        public bool Fixed
        {
            get { return feature.IsFixed; }
        }

        /// <summary>
        /// Checked in order: an enum feature with display values is always Dictionary; a feature
        /// with no data type is classed by its Kind; otherwise it is classed by its data type. Any
        /// case not listed, such as an unhandled Kind, stays Text.
        /// </summary>
        public ListedDetailedElementFeatureType FeatureType
        {
            get
            {
                ListedDetailedElementFeatureType result = ListedDetailedElementFeatureType.Text;
                IDisplayEnumFeature displayEnumFeature = feature as IDisplayEnumFeature;

                if (displayEnumFeature != null && displayEnumFeature.DisplayValues != null)
                {
                    result = ListedDetailedElementFeatureType.Dictionary;
                }
                else
                {
                    // For example, a feature of Type None and Kind PreviewOpenDocument gives
                    // GhostbackButton, the same kind a Document-typed feature gets.
                    if (feature.Type == DisplayFeatureType.None)
                    {
                        switch (feature.Kind)
                        {
                            case DisplayDocumentFeatureKind.OpenDocument:
                                result = ListedDetailedElementFeatureType.Hyperlink;
                                break;
                            case DisplayDocumentFeatureKind.PreviewOpenDocument:
                                result = ListedDetailedElementFeatureType.GhostbackButton;
                                break;
                            case DisplayDocumentFeatureKind.LinkedObject:
                                result = ListedDetailedElementFeatureType.Dictionary;
                                break;

                        }
                    }
                    else
                    {
                        switch (feature.Type)
                        {
                            case DisplayFeatureType.String:
                                result = ListedDetailedElementFeatureType.Text;
                                break;
                            case DisplayFeatureType.Decimal:
                                result = ListedDetailedElementFeatureType.Numeric;
                                break;
                            case DisplayFeatureType.Date:
                                result = ListedDetailedElementFeatureType.Date;
                                break;
                            case DisplayFeatureType.Url:
                                result = ListedDetailedElementFeatureType.Hyperlink;
                                break;
                            case DisplayFeatureType.Document:
                                result = ListedDetailedElementFeatureType.GhostbackButton;
                                break;
                            case DisplayFeatureType.Dimension:
                                result = ListedDetailedElementFeatureType.ComboBox;
                                break;
                            // All four person-like types share the Subject column; GetElementType
                            // tells them apart.
                            case DisplayFeatureType.User:
                            case DisplayFeatureType.Contractor:
                            case DisplayFeatureType.Person:
                            case DisplayFeatureType.Employee:
                                result = ListedDetailedElementFeatureType.Subject;
                                break;
                            case DisplayFeatureType.InternalStatus:
                                result = ListedDetailedElementFeatureType.InternalStatus;
                                break;
                            case DisplayFeatureType.ExternalStatus:
                                result = ListedDetailedElementFeatureType.ExternalStatus;
                                break;
                            case DisplayFeatureType.CancelingStatus:
                                result = ListedDetailedElementFeatureType.CancelingStatus;
                                break;
                            // Boolean features get a check box here, yet GetElements still treats
                            // them like dimensions when asked for a list.
                            case DisplayFeatureType.Boolean:
                                result = ListedDetailedElementFeatureType.CheckBox;
                                break;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gives the element type used to pick a subject for the four Subject-column types; every
        /// other feature type gets null. The constructor flags are passed as they stand.
        /// </summary>
        public IListedDetailedElementType GetElementType()
        {
            switch (feature.Type)
            {
                case DisplayFeatureType.User: return new UserElementType();
                case DisplayFeatureType.Contractor: return new ContractorElementType(false, true);
                case DisplayFeatureType.Person: return new PersonElementType();
                case DisplayFeatureType.Employee: return new EmployeeElementType(true);
            }
            return null;
        }

        public int ColumnWidth
        {
            get { return feature.Width; }
        }

        public TextAlignment TextAlign
        {
            get { return feature.TextAlign; }
        }

        public bool ShowDifferent
        {
            get { return true; }
        }

        /// <summary>
        /// Fills elements with key-to-label pairs for a combo box and reports failures through the
        /// returned CResult instead of throwing. The first matching source wins, and a feature that
        /// matches none leaves elements empty with no error. Entries are added with Add, so a
        /// repeated key throws; the catch turns that into an error in the result and keeps the
        /// entries added so far.
        /// </summary>
        public IResult GetElements(bool isFixed, out Dictionary<string, string> elements, ComboBoxElementKey comboBoxElementKey)
        {
            CResult result = new CResult("IListedDetailedElementFeature.GetElements");
            // Created before the try so the out parameter is set on every return path, including
            // the early error returns.
            elements = new Dictionary<string, string>();
            try
            {
                IDisplayEnumFeature enumValues_feature = feature as IDisplayEnumFeature;
                IDisplayDictionaryFeature dictionaryFeature = feature as IDisplayDictionaryFeature;

                if (enumValues_feature != null && enumValues_feature.DisplayValues != null)
                {
                    // An empty label is listed only when exactly one value is empty: with values
                    // {0:"", 1:"A"} the map becomes {"0":"-brak-", "1":"A"}, but with two empty
                    // values both are dropped.
                    var hasEmptyItem = enumValues_feature.DisplayValues.Count(v => string.IsNullOrEmpty(v.Value)) == 1;
                    foreach (KeyValuePair<int, string> item in enumValues_feature.DisplayValues)
                        if (!string.IsNullOrEmpty(item.Value))
                            elements.Add(item.Key.ToString(), item.Value);
                        else if (hasEmptyItem)
                            elements.Add(item.Key.ToString(), "-brak-");
                }
                else if (dictionaryFeature != null && dictionaryFeature.Values != null)
                {
                    foreach (CElement el in dictionaryFeature.Values)
                    {
                        // The key is always the Shortcut; the label is the Title when Identifier
                        // is requested, and otherwise the Shortcut again.
                        elements.Add(el.Shortcut, comboBoxElementKey == ComboBoxElementKey.Identifier ? el.Title : el.Shortcut);
                    }
                }
                else if (feature.Type == DisplayFeatureType.Dimension || feature.Type == DisplayFeatureType.InternalStatus
                    || feature.Type == DisplayFeatureType.ExternalStatus || feature.Type == DisplayFeatureType.CancelingStatus
                    || feature.Type == DisplayFeatureType.Boolean)
                {
                    List<IDimension> dimensions = new List<IDimension>();
                    // Any error from loading the dimensions ends the call with that error and an
                    // empty map.
                    if (result.Check(FDimensions.GetAllDimensions(out dimensions)).Error)
                    {
                        return result;
                    }
                    IIdentifier elementType = null;
                    Guid dimGuid = System.Guid.Empty;
                    foreach (IDimension dim in dimensions)
                    {
                        // The dimension is found by comparing its Symbol with the feature's Name,
                        // ignoring case; if none matches, elementType stays null and the branches
                        // below see Guid.Empty.
                        if (string.Compare(dim.Symbol, feature.Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        {
                            elementType = dim.ElementKind;
                            dimGuid = dim.Id.GuidId;
                            break;
                        }
                    }
                    // Status dimensions are narrowed to the statuses the document type supports,
                    // when it declares any; a document type that does not implement
                    // ISupportedStatuses yields an empty map.
                    if (documentType != null && (dimGuid == InternalState.Guid
                                                   || dimGuid == ExternalState.Guid
                                                   || dimGuid == CancelingState.Guid))
                    {
                        ISupportedStatuses docTypeWithSupportedStatus = documentType as ISupportedStatuses;
                        if (docTypeWithSupportedStatus != null)
                        {
                            if (docTypeWithSupportedStatus.SupportedStatuses != null && docTypeWithSupportedStatus.SupportedStatuses.Count() > 0)
                            {
                                foreach (ISupportedStatus item in docTypeWithSupportedStatus.SupportedStatuses)
                                {
                                    // Statuses without a state type are skipped, and each status
                                    // is kept only when its state type matches the dimension being
                                    // listed, so an internal-status column never shows external or
                                    // canceling statuses.
                                    if (item.StateType != null && !CIdentifier.IsNullOrEmpty(item.StateType.Id))
                                    {
                                        if (dimGuid == InternalState.Guid && item.StateType.Id.GuidId == Elements.Internal.Guid)
                                        {
                                            // Status lists are keyed by the status Guid as text,
                                            // not by a shortcut.
                                            elements.Add(item.Id.GuidId.ToString(), item.Name);
                                        }
                                        else if (dimGuid == ExternalState.Guid && item.StateType.Id.GuidId == Elements.External.Guid)
                                        {
                                            elements.Add(item.Id.GuidId.ToString(), item.Name);
                                        }
                                        else if (dimGuid == CancelingState.Guid && item.StateType.Id.GuidId == Elements.Canceling.Guid)
                                        {
                                            elements.Add(item.Id.GuidId.ToString(), item.Name);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With an empty supported list, every element of the dimension's
                                // element kind is loaded instead.
                                DREnumerable<CElement> elementsFromDbCollection;
                                if (result.Check(FElements.GetElements(elementType, out elementsFromDbCollection)).Error)
                                {
                                    return result;
                                }
                                // The collection is disposed once it has been read, also when Add
                                // throws on a duplicate key.
                                using (elementsFromDbCollection)
                                {
                                    foreach (CElement element in elementsFromDbCollection)
                                    {
                                        elements.Add(element.Id.GuidId.ToString(), comboBoxElementKey == ComboBoxElementKey.Identifier ? element.Title : element.Shortcut);
                                    }
                                }
                            }
                        }
                    }
                    else if (documentType != null && ListedDetailedDocumentElementTypeFactory.IsDocumentFeatureElementsForDimensionRegistered(dimGuid))
                    {
                        // Elements registered in the factory for this dimension replace the
                        // database lookup, but only when a document type was given.
                        foreach (KeyValuePair<string, string> item in ListedDetailedDocumentElementTypeFactory.GetRegisteredDocumentFeatureElementsForDimension(dimGuid))
                        {
                            elements.Add(item.Key, item.Value);
                        }
                    }
                    else
                    {
                        // Default source: all elements of the matched dimension's element kind,
                        // keyed by Guid text.
                        DREnumerable<CElement> elementsFromDbCollection;
                        if (result.Check(FElements.GetElements(elementType, out elementsFromDbCollection)).Error)
                        {
                            return result;
                        }
                        using (elementsFromDbCollection)
                        {
                            foreach (CElement element in elementsFromDbCollection)
                            {
                                elements.Add(element.Id.GuidId.ToString(), comboBoxElementKey == ComboBoxElementKey.Identifier ? element.Title : element.Shortcut);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions are recorded here, not rethrown, so callers must check the result.
                result.Add(exc);
            }
            return result;
        }

        #region IYesNoSourceFeature
        public bool Use
        {
            get
            {
                // True only when the wrapped feature itself implements IYesNoSourceFeature and
                // reports Use; YesText and NoText return null otherwise.
                return feature is IYesNoSourceFeature && (feature as IYesNoSourceFeature).Use;
            }
        }
        public string YesText
        {
            get
            {
                return Use ? (feature as IYesNoSourceFeature).YesText : null;
            }
        }
        public string NoText
        {
            get
            {
                return Use ? (feature as IYesNoSourceFeature).NoText : null;
            }
        }
        #endregion
    }
}
