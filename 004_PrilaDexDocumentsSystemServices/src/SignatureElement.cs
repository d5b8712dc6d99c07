/*
 * Base list element that wraps one ISign. Its identifier is the sign's identifier, GetFeatureValue
 * turns each known signature feature into display text, and GetPresentationString shows the sign's
 * name. The own and foreign signature elements derive from it and add only their element type.
 */
using PrilaDex.Resources;
using PrilaDex.Tools;
using System;
using System.Drawing;

namespace PrilaDex.DocumentsSystem.Services;

public abstract class SignatureElement : CListedDetailedElement, IListedDetailedElement
{
    ISign _sign;

    public ISign Sign
    {
        get { return _sign; }
    }

    #region IIdentifier Members

    public override Guid Identifier
    {
        get { return _sign.Identifier; }
    }

    #endregion

    #region ICustomFont Members

    public Font CustomFont
    {
        get { return null; }
    }

    #endregion

    #region IListedDetailedElement Members

    /// <summary>
    /// This constructor leaves _sign null. Identifier and GetFeatureValue need a sign, and only
    /// GetPresentationString handles a missing one.
    /// </summary>
    internal SignatureElement()
    {
    }

    internal SignatureElement(ISign sign)
    {
        _sign = sign;
    }

    /// <summary>
    /// Compares featureId with each feature's static identifier in turn. The person and contractor
    /// features both yield OwnerName. The two dates go through CultureTools.DateTimeFormat, and the
    /// two flags become the Yes or No resource text. Any other identifier, including the person
    /// first-name and surname features, returns null.
    /// </summary>
    public string GetFeatureValue(Guid featureId)
    {
        if (SignatureNameFeature._identifier == featureId)
            return _sign.Name;
        else if (SignaturePersonFeature._identifier == featureId)
            return _sign.OwnerName;
        else if (SignatureContractorFeature._identifier == featureId)
            return _sign.OwnerName;
        else if (SignatureValidFromFeature._identifier == featureId)
            return CultureTools.DateTimeFormat(_sign.Validfrom);
        else if (SignatureValidToFeature._identifier == featureId)
            return CultureTools.DateTimeFormat(_sign.Validto);
        else if (SignatureActiveFeature._identifier == featureId)
            return (_sign.Active ? PublicTextResource.Yes : PublicTextResource.No);
        else if (SignatureDefaultFeature._identifier == featureId)
            return (_sign.Default ? PublicTextResource.Yes : PublicTextResource.No );
        else if (SignatureSourceFeature._identifier == featureId)
        {
            return _sign.Source;
        }
        else
            return null;
    }

    #endregion

    public override string GetPresentationString()
    {
        // Without a sign, the text falls back to base.ToString.
        if (_sign == null)
        {
            return base.ToString();
        }
        else
        {
            return _sign.Name;
        }
    } 
}
