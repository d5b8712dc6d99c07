/*
 * Describes the signature list used when own is false, for a generic list-and-detail view. The
 * base class supplies the actions and features, and this class adds the identity, captions, help
 * keys and the three loading methods. Each loading method names its CResult after the runtime type
 * and fetches ISign records from FSigns. It wraps each record in a ForeignSignatureElement and
 * returns the result, recording exceptions in it instead of throwing. Filtered reads go through
 * GetForeignSignatures, while lookups by Guid go through _GetSigns.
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
    public class ForeignSignatureElementType : SignatureElementType, IListedDetailedElementType
    {
        /// <summary>
        /// Identity shared by every instance; Identifier returns this static value, so all
        /// instances report the same element type.
        /// </summary>
        internal readonly static Guid _identifier = new Guid("{8FEB705B-4B73-448c-B498-634A4797DD0B}");
        internal readonly static string _xmlElementName = "Signatures";

        /// <summary>
        /// Without an owner, Guid.Empty goes to the base, which passes it on to the add-new action.
        /// </summary>
        public ForeignSignatureElementType() : base(false, Guid.Empty) { }

        public ForeignSignatureElementType(Guid OwnerIdentifier)
            : base(false, OwnerIdentifier)
        {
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
            get { return SignTextResource.ForeignSignatures; }
        }


        public string HelpKeyWordForFilter
        {
            get { return "150313"; }
        }
        public string HelpKeyWordForList
        {
            get { return "150136"; }
        }
        public string HelpKeyWordForChooseElement
        {
            get { return "150623"; }
        }
        public string HelpKeyWordForChooseElements
        {
            get { return "150624"; }
        }

        /// <summary>
        /// Returns a new default EnableState on each read; unlike the own type, no handler can
        /// change it.
        /// </summary>
        public EnableState Enable
        {
            get
            {
                return new EnableState();
            }
        }
        /// <summary>
        /// The count comes from fetching the full filtered list, so it costs as much as
        /// GetElements. A null list leaves the count at 0, and any exception is recorded in the
        /// result with the count still 0.
        /// </summary>
        public IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult res = new CResult(this.GetType().Name + ".GetElementsCount");
            elementsCount = 0;
            try
            {
                List<ISign> signs;
                res.CheckAndVerify(FSigns.GetForeignSignatures(out signs, filters));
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
            // The list is created before the fetch, so the out value is a list even when the fetch
            // fails.
            elements = new List<IListedDetailedElement>();

            CResult res = new CResult(this.GetType().Name + ".GetElements");
            try
            {
                List<ISign> signs;
                res.CheckAndVerify(FSigns.GetForeignSignatures(out signs, filters));
                // One ForeignSignatureElement per record, in the order FSigns returned them.
                foreach (ISign sign in signs)
                    elements.Add(new ForeignSignatureElement(sign));
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }

            return res;
        }
        public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
        {
            CResult res = new CResult(this.GetType().Name + ".GetElementsByGuids");
            elements = new List<IListedDetailedElement>();
            try
            {
                List<ISign> signs;
                // The second argument is false, where OwnSignatureElementType passes true. Filters
                // are null, so only the requested Guids select records.
                res.CheckAndVerify(FSigns._GetSigns(false, false, out signs, null, guids));
                foreach (ISign sign in signs)
                    elements.Add(new ForeignSignatureElement(sign));
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }

            return res;
        }
    }
}
