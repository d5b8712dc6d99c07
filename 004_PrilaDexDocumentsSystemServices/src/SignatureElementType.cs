/*
 * Shared base for the own and foreign signature list types. The constructor builds the toolbar
 * actions, per-element actions and features for each instance, and the own flag decides which
 * extras are included. ListActions, ElementActions and Features return the stored lists
 * themselves, so changes callers make to them persist on the instance. Partial reading is switched
 * off, and GetPartialElements yields no elements.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using PrilaDex.Resources;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    public abstract class SignatureElementType
    {
        private List<IListedDetailedElementTypeAction> _listActions;
        private List<IListedDetailedElementAction> _elementActions;
        protected List<IListedDetailedElementFeature> _features;


        public SignatureElementType(bool own, Guid OwnerIdentifier)
        {
            this._listActions = new List<IListedDetailedElementTypeAction>();
            // OwnerIdentifier reaches only the add-new action; every other action receives just
            // the own flag.
            this._listActions.Add(new SignatureAddNewAction(own, OwnerIdentifier));
            this._listActions.Add(new SignatureDeleteAction(own));

            this._elementActions = new List<IListedDetailedElementAction>();
            this._elementActions.Add(new SignatureShowCertificateAction(own));
            this._elementActions.Add(new SignatureInvertActivityAction(own));
            // Setting a default is added only for own signatures.
            if (own)
            {
                this._elementActions.Add(new SignatureSetAsDefaultAction(own));
            }

            this._features = new List<IListedDetailedElementFeature>();
            this._features.Add(new SignatureNameFeature());
            if (own)
            {
                // The person feature gets true only when a specific owner Guid was supplied.
                this._features.Add(new SignaturePersonFeature(OwnerIdentifier != Guid.Empty));
                this._features.Add(new SignaturePersonFirstnameFeature());
                this._features.Add(new SignaturePersonSurameFeature());
            }
            else
                this._features.Add(new SignatureContractorFeature());
            // Validity dates and the active flag are added for both kinds, after the name and the
            // person or contractor features.
            this._features.Add(new SignatureValidFromFeature());
            this._features.Add(new SignatureValidToFeature());
            this._features.Add(new SignatureActiveFeature(false));
            if (own)
            {
                this._features.Add(new SignatureDefaultFeature(false));
                this._features.Add(new SignatureSourceFeature());
            }

        }

        public Guid Parent
        {
            get { return Guid.Empty; }
        }
        public List<IListedDetailedElementTypeAction> ListActions
        {
            get { return this._listActions; }
        }
        public List<IListedDetailedElementAction> ElementActions
        {
            get { return this._elementActions; }
        }
        public List<IListedDetailedElementFeature> Features
        {
            get { return this._features; }
        }

        public Image ListImage
        {
            get { return PublicImageResource.Siganture_16; }
        }
        public bool InheritFromParent
        {
            get { return false; }
        }
        /// <summary>
        /// Virtual so derived types can supply a sorter; the base supplies none (null).
        /// </summary>
        public virtual IListedDetailedSorter DefaultSorter { get { return null; } }
        public bool PartialReadEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// Matches PartialReadEnabled being false: elements come back null, alongside a new
        /// CResult.
        /// </summary>
        public IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            elements = null;
            return new CResult("GetPartialElements");
        }

    }

}
