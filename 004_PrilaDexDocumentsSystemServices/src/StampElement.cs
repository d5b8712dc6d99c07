/*
 * List rows for stamps. The abstract StampElement wraps one ISign and turns it into display
 * strings keyed by feature identifier. OwnStampElement and ForeignStampElement differ only in
 * which element type they report. Each subclass lazily creates its element type once and keeps it
 * in a static field, so all rows of the same kind share that instance.
 */
using System;
using System.Drawing;

using PrilaDex.DocumentsSystem.BO;
using PrilaDex.Resources;
using PrilaDex.Tools;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    public abstract class StampElement : CListedDetailedElement, IListedDetailedElement
    {
        #region IListedDetailedElement Members

        private ISign _sign;

        public abstract override IListedDetailedElementType Type { get; }
        public ISign Sign
        {
            get { return this._sign; }
        }
        /// <summary>
        /// Reads through _sign, so it needs an element that was built with a sign.
        /// </summary>
        public override Guid Identifier
        {
            get { return this._sign.Identifier; }
        }

        /// <summary>
        /// Leaves _sign null; GetPresentationString then falls back to base.ToString().
        /// </summary>
        internal StampElement() { }

        internal StampElement(ISign sign)
        {
            this._sign = sign;
        }

        /// <summary>
        /// Compares the Guid with each stamp feature's identifier in turn. Dates pass through
        /// CultureTools.DateTimeFormat, flags become localised Yes or No, and an unrecognised Guid
        /// returns null.
        /// </summary>
        public string GetFeatureValue(Guid featureId)
        {
            if (StampNameFeature._identifier == featureId)
                return this._sign.Name;
            else if (StampValidFromFeature._identifier == featureId)
                return CultureTools.DateTimeFormat(this._sign.Validfrom);
            else if (StampValidToFeature._identifier == featureId)
                return CultureTools.DateTimeFormat(this._sign.Validto);
            else if (StampActiveFeature._identifier == featureId)
                return this._sign.Active ? PublicTextResource.Yes : PublicTextResource.No;
            else if (StampDefaultFeature._identifier == featureId)
                return this._sign.Default ? PublicTextResource.Yes : PublicTextResource.No;
            else if (StampContractorFeature._identifier == featureId)
                return this._sign.OwnerName;

            else return null;
        }
        public override string GetPresentationString()
        {
            if (this._sign == null)
                return base.ToString();
            else
                return this._sign.Name;
        }

        public Font CustomFont
        {
            get { return null; }
        }

        #endregion
    }

    public class OwnStampElement : StampElement, IListedDetailedElement
    {
        private static OwnStampElementType _type;
        public override IListedDetailedElementType Type
        {
            get
            {
                // Created on first access and then reused by every OwnStampElement.
                if (_type == null)
                {
                    _type = new OwnStampElementType();
                }
                return _type;
            }
        }

        internal OwnStampElement(ISign sign)
            : base(sign)
        {
        }
    }

    public class ForeignStampElement : StampElement, IListedDetailedElement
    {
        private static ForeignStampElementType _type;
        public override IListedDetailedElementType Type
        {
            get
            {
                // A static field separate from OwnStampElement's, so the two kinds never share a
                // type instance.
                if (_type == null)
                {
                    _type = new ForeignStampElementType();
                }
                return _type;
            }
        }

        internal ForeignStampElement(ISign sign)
            : base(sign)
        {
        }
    }

}
