/*
 * The settings element type for the list-and-details framework: a single row for the company
 * currently open, identified by its company Guid and shown with its short name in one text column.
 * GetElements builds that row from CommonDataService. The lookup by Guids and the count are both
 * derived from GetElements, and filters play no part in any of them. FirmSettingsElement answers
 * only the FirmNameFeature column, with the firm's name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PrilaDex.Tools;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// The settings element's list: one row, the firm (company) open in the program, whose settings
    /// FirmSettingsControl shows.
    /// </summary>
    public class FirmSettingsListedDetailedElementType : IListedDetailedElementType
    {
        internal static readonly Guid _identifier = new Guid("{b2f7d3a4-5c61-4e0b-8a9d-7e3c1f2a6b58}");

        private readonly List<IListedDetailedElementFeature> _features = new List<IListedDetailedElementFeature> { new FirmNameFeature() };

        public Guid Identifier { get { return _identifier; } }
        public string Name { get { return "Ustawienia firmy"; } }
        public string HelpKeyWordForList { get { return "150001"; } }
        public string HelpKeyWordForFilter { get { return "150001"; } }
        public string HelpKeyWordForChooseElement { get { return "150001"; } }
        public string HelpKeyWordForChooseElements { get { return "150001"; } }
        public Guid Parent { get { return Guid.Empty; } }
        public string XmlElementName { get { return "FirmSettings"; } }
        /// <summary>
        /// Both action lists stay empty, so the list offers no actions for the type or its row.
        /// </summary>
        public List<IListedDetailedElementTypeAction> ListActions { get; } = new List<IListedDetailedElementTypeAction>();
        public List<IListedDetailedElementAction> ElementActions { get; } = new List<IListedDetailedElementAction>();
        public List<IListedDetailedElementFeature> Features { get { return _features; } }
        public Image ListImage { get { return null; } }
        public bool InheritFromParent { get { return false; } }
        public IListedDetailedSorter DefaultSorter { get { return null; } }
        public EnableState Enable { get { return new EnableState(); } }
        public bool PartialReadEnabled { get { return false; } }

        /// <summary>The open firm; no row while none is open.</summary>
        public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult result = new CResult("FirmSettingsListedDetailedElementType.GetElements");
            // Assigned before the try, so callers get a list (empty on failure) even when an
            // exception is recorded.
            elements = new List<IListedDetailedElement>();
            try
            {
                // With no company open the list is empty and the result carries no error.
                if (CommonDataService.Company != null)
                    elements.Add(new FirmSettingsElement(this, CommonDataService.Company.CompanyId.GuidId, CommonDataService.CompanyShortName));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
        {
            List<IListedDetailedElement> all;
            // GetElements ignores filters, so passing null changes nothing.
            IResult result = GetElements(out all, null);
            // Keeps the firm's row only if its company Guid is among guids; for example, guids
            // holding only another Guid gives an empty list. The result of GetElements is passed
            // on unchanged.
            elements = all.Where(e => guids.Contains(e.Identifier)).ToList();
            return result;
        }

        public IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            // Partial reading is off (PartialReadEnabled is false); this returns no list and a
            // fresh result.
            elements = null;
            return new CResult("GetPartialElements");
        }

        public IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            List<IListedDetailedElement> elements;
            IResult result = GetElements(out elements, filters);
            // GetElements always assigns a list, so Count works even when it failed; the count is
            // 0 or 1.
            elementsCount = elements.Count;
            return result;
        }
    }

    internal class FirmNameFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        internal static readonly Guid _identifier = new Guid("{b2f7d3a4-5c61-4e0b-8a9d-7e3c1f2a6b59}");

        public Guid Identifier { get { return _identifier; } }
        public string Text { get { return "Firma"; } }
        public string FeatureName { get { return "Nazwa firmy"; } }
        public string XmlElementName { get { return "Name"; } }
        public override int ColumnWidth { get { return 250; } }
    }

    internal class FirmSettingsElement : CListedDetailedElement, IListedDetailedElement
    {
        private readonly IListedDetailedElementType _type;
        private readonly Guid _identifier;
        private readonly string _name;

        internal FirmSettingsElement(IListedDetailedElementType type, Guid identifier, string name)
        {
            _type = type;
            _identifier = identifier;
            _name = name;
        }

        public override Guid Identifier { get { return _identifier; } }
        public override IListedDetailedElementType Type { get { return _type; } }
        public Font CustomFont { get { return null; } }

        public string GetFeatureValue(Guid featureId)
        {
            // Any feature other than the firm name column gets null.
            return featureId == FirmNameFeature._identifier ? _name : null;
        }

        /// <summary>
        /// The row is presented by the firm's short name, the same text as its column.
        /// </summary>
        public override string GetPresentationString()
        {
            return _name;
        }
    }
}
