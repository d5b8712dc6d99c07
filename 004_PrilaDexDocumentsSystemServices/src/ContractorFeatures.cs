/*
 * Declares the column descriptors (features) of the contractor list and the filters on its
 * agreement columns. Each feature class carries a fixed guid that
 * ContractorElement.GetFeatureValue matches to pick the value, plus a display name, an XML element
 * name and a column width. The two agreement features share an abstract base that supplies their
 * combo box choices and fixed flag. The agreement filters wrap such a feature together with one
 * equality value derived from a nullable objection flag.
 */
using PrilaDex.DocumentsSystem.Services.Resources;
using System;
using System.Collections.Generic;
using Symfonia.Common.Subjects.Contractors;
using Symfonia.Common.Defs;
using PrilaDex;
using PrilaDex.Resources;
using PrilaDex.Tools;

namespace PrilaDex.DocumentsSystem.Services
{
    #region feature klasy

    /// <summary>
    /// Hidden, non-searchable column holding the contractor guid as text, which GetFeatureValue
    /// produces from the short info Id.
    /// </summary>
    public class ContractorGuidFeature : SimpleHiddenNonSearchableTextFeature, IListedDetailedElementFeature
    {
        #region IListedDetailedElementFeature members

        /// <summary>
        /// GetFeatureValue compares the requested feature id against this field. Because it is
        /// internal, code outside the assembly reaches the value only through Identifier.
        /// </summary>
        internal static readonly Guid _identifier = new Guid("{3A32C4D0-A45E-40be-8DE1-B26F5B812C32}");

        public Guid Identifier { get { return _identifier; } }
        public string FeatureName { get { return "Guid"; } }
        public string Text { get { return "Guid"; } }
        public string XmlElementName { get { return "Guid"; } }
        public override bool Fixed { get { return true; } } // nigdy nie pokazujemy listy wyboru instancji pola, bo mamy tylko jeden typ
        public override bool Filterable { get { return false; } } // nie można filtrować po guidzie

        #endregion
    }

    /// <summary>
    /// Shortcut column; the same shortcut is what ContractorElement shows as its presentation
    /// string.
    /// </summary>
    public class ContractorShortcutFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        #region IListedDetailedElementFeature members

        internal static readonly Guid _identifier = new Guid("{72C12D80-5DCB-4df7-B7F8-A2216A2FC1F3}");

        public Guid Identifier { get { return _identifier; } }
        public string FeatureName { get { return PublicTextResource.commonShortcut; } }
        public string Text { get { return PublicTextResource.commonShortcut; } }
        public string XmlElementName { get { return "Shortcut"; } }
        /// <summary>
        /// Column widths are fixed per feature: 100 here, 200 for name, 95 for both tax ids, 75 for
        /// REGON, 85 for PESEL and 55 for the yes/no columns.
        /// </summary>
        public override int ColumnWidth { get { return 100; } }

        #endregion
    }

    public class ContractorNameFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        #region IListedDetailedElementFeature members

        internal static readonly Guid _identifier = new Guid("{F78B002F-29E4-47fe-BA5E-4AEC5BEFF02E}");

        public Guid Identifier { get { return _identifier; } }
        public string FeatureName { get { return PublicTextResource.commonName; } }
        public string Text { get { return PublicTextResource.commonName; } }
        public string XmlElementName { get { return "Name"; } }
        public override int ColumnWidth { get { return 200; } }

        #endregion

    }

    public class ContractorNIPFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        #region IListedDetailedElementFeature members

        internal static readonly Guid _identifier = new Guid("{F53B2F75-C26B-4eb1-B4F7-BE574AB1EB15}");

        public Guid Identifier { get { return _identifier; } }
        public string FeatureName { get { return PublicTextResource.commonNIP; } }
        public string Text { get { return PublicTextResource.commonNIP; } }
        public string XmlElementName { get { return "Nip"; } }
        public override int ColumnWidth { get { return 95; } }

        #endregion

    }

    public class ContractorNIPUEFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        #region IListedDetailedElementFeature members

        internal static readonly Guid _identifier = new Guid("{C8B29078-1214-4297-93AD-E3D0B60BEDA8}");

        public Guid Identifier { get { return _identifier; } }
        public string FeatureName { get { return PublicTextResource.commonNIPUE; } }
        public string Text { get { return PublicTextResource.commonNIPUE; } }
        public string XmlElementName { get { return "NipUE"; } }
        public override int ColumnWidth { get { return 95; } }

        #endregion
    }

    public class ContractorREGONFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        #region IListedDetailedElementFeature members

        internal static readonly Guid _identifier = new Guid("{F1D065A3-567A-4e97-8354-DF834A2A20E9}");

        public Guid Identifier { get { return _identifier; } }
        public string FeatureName { get { return PublicTextResource.commonREGON; } }
        public string Text { get { return PublicTextResource.commonREGON; } }
        public string XmlElementName { get { return "Regon"; } }
        public override int ColumnWidth { get { return 75; } }

        #endregion
    }

    public class ContractorPESELFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        #region IListedDetailedElementFeature members

        internal static readonly Guid _identifier = new Guid("{709B06DC-24B4-4411-96B4-BDA4092DE335}");

        public Guid Identifier { get { return _identifier; } }
        public string FeatureName { get { return PublicTextResource.commonPESEL; } }
        public string Text { get { return PublicTextResource.commonPESEL; } }
        public string XmlElementName { get { return "Pesel"; } }
        public override int ColumnWidth { get { return 85; } }

        #endregion
    }

    /// <summary>
    /// Yes/no column whose text GetFeatureValue builds from the Active flag using the public Yes
    /// and No resources.
    /// </summary>
    public class ContractorActiveFeature : SimpleYesNoFeature, IListedDetailedElementFeature
    {
        #region IListedDetailedElementFeature members

        internal static readonly Guid _identifier = new Guid("{5DD32C0A-5DDA-4d39-8CD9-D0BCED936B93}");

        public Guid Identifier { get { return _identifier; } }
        public string FeatureName { get { return PublicTextResource.commonActive; } }
        public string Text { get { return PublicTextResource.commonActive; } }
        public string XmlElementName { get { return "Active"; } }
        public override int ColumnWidth { get { return 55; } }

        #endregion
    }

    /// <summary>
    /// Marks anonymized contractors. The column is hidden and not sortable, yet
    /// ContractorAnonymizeAction reads its value to block repeat anonymization.
    /// </summary>
    public class ContractorAnonymizedFeature : SimpleYesNoFeature, IListedDetailedElementFeature
    {
        #region IListedDetailedElementFeature members

        /// <summary>
        /// Public, unlike the other identifiers; both ContractorElement and
        /// ContractorAnonymizeAction compare against it.
        /// </summary>
        public static readonly Guid ID = new Guid("{05279511-5758-47EE-A249-94BDDAECDBC6}");

        public Guid Identifier { get { return ID; } }
        public string FeatureName { get { return "Anonimizowany"; } }
        public string Text { get { return "Anonimizowany"; } }
        /// <summary>
        /// Taken with nameof from the short info property, so the XML name follows that property's
        /// name.
        /// </summary>
        public string XmlElementName { get { return nameof(ContractorShortListInfo.Anonymized); } }
        public override int ColumnWidth { get { return 55; } }
        public override bool Sortable { get { return false; } }
        public override bool Visible { get { return false; } } 

        #endregion
    }
    
    /// <summary>
    /// Agreement-to-send column; the parameterless constructor builds it with a false fixed flag.
    /// </summary>
    public class ContractorAgreementToSendFeature : ContractorAgreementFeature, IListedDetailedElementFeature
    {
        public ContractorAgreementToSendFeature()
            : this(false) { }

        public ContractorAgreementToSendFeature(bool fixedValue)
            : base(fixedValue) { }

        internal static readonly Guid _identifier = new Guid("{AAE7EB02-1215-4dc3-821B-3B9BA87259DA}");

        public Guid Identifier { get { return _identifier; } }
        public string FeatureName { get { return "Umowa na wysyłkę dokumentów"; } }
        public string Text { get { return "Umowa - wysyłka"; } }
        public string XmlElementName { get { return "AgreementToSend"; } }
    }

    /// <summary>
    /// Receive counterpart with the same constructor chain and its own identifier and labels.
    /// </summary>
    public class ContractorAgreementToReceiveFeature : ContractorAgreementFeature, IListedDetailedElementFeature
    {
        public ContractorAgreementToReceiveFeature()
            : this(false) { }

        public ContractorAgreementToReceiveFeature(bool fixedValue)
            : base(fixedValue) { }

        internal static readonly Guid _identifier = new Guid("{8A03E8B2-BEF4-4274-8294-2A8068A884F9}");

        public Guid Identifier { get { return _identifier; } }
        public string FeatureName { get { return "Umowa na odbieranie dokumentów"; } }
        public string Text { get { return "Umowa - odbiór"; } }
        public string XmlElementName { get { return "AgreementToReceive"; } }
    }

    /// <summary>
    /// Shared behaviour of both agreement columns: sortable, filterable, visible and not
    /// searchable, of the Fixed feature type, 90 wide and left aligned by default, with no element
    /// type. The Fixed property reports the flag given to the constructor, while FeatureType is
    /// always Fixed.
    /// </summary>
    public abstract class ContractorAgreementFeature : IComboBoxSourceFeature
    {
        private bool _fixed;

        /// <summary>
        /// The flag is stored once here and never changed afterwards.
        /// </summary>
        protected ContractorAgreementFeature(bool fixedValue)
        {
            _fixed = fixedValue;
        }

        public PrilaDex.ListedDetailedElementFeatureType FeatureType
        {
            get { return ListedDetailedElementFeatureType.Fixed; }
        }
        
        public bool Searchable
        {
            get { return false; }
        }
        
        public bool Sortable
        {
            get { return true; }
        }
        
        public bool Filterable
        {
            get { return true; }
        }
        
        public bool Visible
        {
            get { return true; }
        }

        public IListedDetailedElementType GetElementType()
        {
            return null;
        }
        
        public virtual int ColumnWidth
        {
            get { return 90; }
        }
        
        public virtual TextAlignment TextAlign
        {
            get { return TextAlignment.Left; }
        }

        public bool Fixed
        {
            get { return _fixed; }
        }

        public bool ShowDifferent
        {
            get { return false; }
        }
        
        /// <summary>
        /// The list is chosen by the isFixed argument, not by the Fixed property. Example: isFixed
        /// true gives keys 3, 1 and 4 for consent, objection and none. False gives 0, 1 and 2,
        /// where key 2 reads "Zgoda domniemana" in presumed-agreement mode and "Brak" otherwise.
        /// The out dictionary is always newly created.
        /// </summary>
        public IResult GetElements(bool isFixed, out Dictionary<string, string> elements, ComboBoxElementKey comboBoxElementKey = 0)
        {
            elements = new Dictionary<string, string>();
            // Keys are strings of numeric codes; the label "Sprzeciw" keeps key 1 in both lists.
            if (isFixed)
            {
                elements.Add("3", "Zgoda");
                elements.Add("1", "Sprzeciw");
                elements.Add("4", "Brak");
            }
            else
            {                
                elements.Add("0", "Zgoda");
                elements.Add("1", "Sprzeciw");
                if (AgreementService.IsInPresumedAgreementMode())
                {
                    elements.Add("2", "Zgoda domniemana"); 
                }
                else
                {
                    elements.Add("2", "Brak");
                }
            }

            IResult result = new CResult("ContractorAgreementFeature.GetElements");
            return result;
        }
    }

    /// <summary>
    /// Base of the agreement filters: an equality filter on the given feature whose value list
    /// receives a single agreement code converted to int.
    /// </summary>
    public abstract class ContractorAgreementFilter : BaseListedDetailedElementFeatureFilterValue
    {
        protected ContractorAgreementFilter(IListedDetailedElementFeature parentFeature, bool? isObjection)
            : base(parentFeature, ListedDetailedElementFeatureFilterType.equal, new List<object>())
        {
            // True maps to Objection, false to Consent and no value to None, all taken from the
            // AgreementToSendValue enumeration.
            if (isObjection.HasValue)
            {
                if (isObjection.Value)
                {
                    ((List<object>)FilerValue).Add((int)ContractorAgreements.AgreementToSendValue.Objection);
                }
                else
                {
                    ((List<object>)FilerValue).Add((int)ContractorAgreements.AgreementToSendValue.Consent);
                }
            }
            else
                ((List<object>)FilerValue).Add((int)ContractorAgreements.AgreementToSendValue.None);
        }
    }

    /// <summary>
    /// Builds its own send feature with the given fixed flag and filters it on the objection state.
    /// </summary>
    public class ContractorAgreementToSendFilter : ContractorAgreementFilter
    {
        public ContractorAgreementToSendFilter(bool fixedValue, bool? isObjection)
            : base(new ContractorAgreementToSendFeature(fixedValue), isObjection) { }
    }

    /// <summary>
    /// Same for the receive column; its codes also come from AgreementToSendValue through the base.
    /// </summary>
    public class ContractorAgreementToReceiveFilter : ContractorAgreementFilter
    {
        public ContractorAgreementToReceiveFilter(bool fixedValue, bool? isObjection)
            : base(new ContractorAgreementToReceiveFeature(fixedValue), isObjection) { }
    }
    #endregion
}
