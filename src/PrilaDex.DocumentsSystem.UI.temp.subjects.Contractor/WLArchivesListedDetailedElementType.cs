/*
 * List type that hands all reading to a private ContractorElementType: element queries, counts,
 * the default sort and the enable state are forwarded to it, so the rows are that type's
 * contractors. Only its name, NIP and REGON features are exposed, picked once in the constructor.
 * Partial reading is reported as off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.Resources;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.temp.subjects.Contractor
{
    /// <summary>
    /// The white-list archives' list ("Podmioty archiwum"): the subjects (contractors) of the documents
    /// system whose taxpayer-register data VerificationArchives shows, read through ContractorElementType
    /// (the contractor View right applies) and shown by name, NIP and REGON. The program keeps no
    /// verification records of its own, so the list holds the subjects themselves.
    /// </summary>
    public class WLArchivesListedDetailedElementType : IListedDetailedElementType
    {
        /// <summary>
        /// Fixed identifier of this list type; it is internal so that other code in the assembly
        /// can refer to the same value.
        /// </summary>
        internal static readonly Guid _identifier = new Guid("{5f3b9c62-0d4e-4a7b-9e21-8c6d0a4f7b13}");

        private readonly ContractorElementType _contractors = new ContractorElementType(false, true);
        private readonly List<IListedDetailedElementFeature> _features;

        public WLArchivesListedDetailedElementType()
        {
            // Keeps only features of those three kinds, in the order the contractor type lists
            // them. Any other contractor feature is left out, and a missing one is simply absent.
            _features = _contractors.Features.Where(f => f is ContractorNameFeature || f is ContractorNIPFeature || f is ContractorREGONFeature).ToList();
        }

        public Guid Identifier { get { return _identifier; } }
        public string Name { get { return PrilaDex.DocumentsSystem.Services.Resources.SubjectTextResource.TaxPayerRegisterArchives; } }
        /// <summary>
        /// All four help keys point to one topic.
        /// </summary>
        public string HelpKeyWordForList { get { return "150151"; } }
        public string HelpKeyWordForFilter { get { return "150151"; } }
        public string HelpKeyWordForChooseElement { get { return "150151"; } }
        public string HelpKeyWordForChooseElements { get { return "150151"; } }
        /// <summary>
        /// A top-level type: its parent is empty and InheritFromParent is false.
        /// </summary>
        public Guid Parent { get { return Guid.Empty; } }
        public string XmlElementName { get { return "WLArchives"; } }
        /// <summary>
        /// No type actions or element actions are added.
        /// </summary>
        public List<IListedDetailedElementTypeAction> ListActions { get; } = new List<IListedDetailedElementTypeAction>();
        public List<IListedDetailedElementAction> ElementActions { get; } = new List<IListedDetailedElementAction>();
        public List<IListedDetailedElementFeature> Features { get { return _features; } }
        public Image ListImage { get { return PublicImageResource.Contractor_16; } }
        public bool InheritFromParent { get { return false; } }
        public IListedDetailedSorter DefaultSorter { get { return _contractors.DefaultSorter; } }
        public EnableState Enable { get { return _contractors.Enable; } }
        /// <summary>
        /// Reported as off; GetPartialElements below sets elements to null and returns a new
        /// result.
        /// </summary>
        public bool PartialReadEnabled { get { return false; } }

        public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            // The filters and the out list pass straight to the contractor type, so the results
            // match the contractors list under the same filters.
            return _contractors.GetElements(out elements, filters);
        }

        public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
        {
            return _contractors.GetElementsByGuids(out elements, guids);
        }

        public IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            elements = null;
            return new CResult("WLArchivesListedDetailedElementType.GetPartialElements");
        }

        public IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            return _contractors.GetElementsCount(out elementsCount, filters);
        }
    }
}
