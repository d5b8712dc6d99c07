/*
 * Describes the signature list used when own is true, mirroring the foreign type. The base
 * therefore also adds the set-as-default action and the person, default and source features.
 * Records come from GetOwnSignatures for filtered reads and from _GetSigns for Guid lookups, and
 * each is wrapped in an OwnSignatureElement. Unlike the foreign type, its enabled state can come
 * from a caller-supplied EnabledHandler delegate. Every loading method records failures in the
 * returned CResult instead of throwing.
 */
using System;
using System.Collections.Generic;

using PrilaDex.DocumentsSystem.BO;
using PrilaDex.DocumentsSystem.Services.Resources;
using PrilaDex.Resources;
using Symfonia.Common.Defs;
using PrilaDex.Tools;

namespace PrilaDex.DocumentsSystem.Services
{
    public class OwnSignatureElementType : SignatureElementType, IListedDetailedElementType
    {
        internal readonly static Guid _identifier = new Guid("{00985d4d-41fd-49f8-830b-064283a5d95a}");
        internal readonly static string _xmlElementName = "SignaturesOwn";

        /// <summary>
        /// Optional delegate read by Enable; it stays null unless the EnabledHandler constructor
        /// was used.
        /// </summary>
        private EnabledHandler _enable;

        public OwnSignatureElementType() : base(true, Guid.Empty) { }

        public OwnSignatureElementType(Guid OwnerIdentifier)
            : base(true, OwnerIdentifier)
        { }

        /// <summary>
        /// Chains to the parameterless constructor, so this variant always passes Guid.Empty as the
        /// owner.
        /// </summary>
        public OwnSignatureElementType(EnabledHandler enable)
            : this()
        {
            this._enable = enable;
        }

        public string XmlElementName
        {
            get { return _xmlElementName; }
        }
        public Guid Identifier
        {
            get { return _identifier; }
        }
        public string Name
        {
            get { return SignTextResource.OwnSignatures; }
        }
        public string HelpKeyWordForFilter
        {
            get { return "150308"; }
        }
        public string HelpKeyWordForList
        {
            get { return "150132"; }
        }
        public string HelpKeyWordForChooseElement
        {
            get { return "150603"; }
        }
        public string HelpKeyWordForChooseElements
        {
            get { return "150604"; }
        }

        /// <summary>
        /// Falls back to a default EnableState when no handler was given. Otherwise every read
        /// calls the handler again, so the state is never cached.
        /// </summary>
        public EnableState Enable
        {
            get
            {
                EnableState state = new EnableState();
                if (this._enable != null)
                    state = this._enable();
                return state;
            }
        }
        /// <summary>
        /// A null list from GetOwnSignatures leaves the count at 0; exceptions go into the result
        /// instead of propagating.
        /// </summary>
        public IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult res = new CResult(this.GetType().Name + ".GetElementsCount");
            elementsCount = 0;
            try
            {
                List<ISign> signs;
                res.CheckAndVerify(FSigns.GetOwnSignatures(out signs, filters));
                if (signs != null)
                    elementsCount = signs.Count;
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }

            return res;
        }
        public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult res = new CResult(this.GetType().Name + ".GetElements");
            // Created before the fetch so the out list is never left unassigned, even on failure.
            elements = new List<IListedDetailedElement>();
            try
            {
                List<ISign> signs;
                res.CheckAndVerify(FSigns.GetOwnSignatures(out signs, filters));
                foreach (ISign sign in signs)
                    elements.Add(new OwnSignatureElement(sign));
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }

            return res;
        }
        public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
        {
            CResult res = new CResult("OwnSignatireElementType.GetElementsByGuids");
            elements = new List<IListedDetailedElement>();
            try
            {
                List<ISign> signs;
                // The second argument is true for the own variant; the foreign type passes false.
                // Filters are null, so only the given Guids select records.
                res.CheckAndVerify(FSigns._GetSigns(false, true, out signs, null, guids));
                foreach (ISign sign in signs)
                    elements.Add(new OwnSignatureElement(sign));
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }

            return res;
        }
    }
}
