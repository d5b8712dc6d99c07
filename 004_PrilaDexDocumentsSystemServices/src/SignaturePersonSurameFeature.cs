/*
 * Hidden, non-filterable text feature with the "owner" label and the XML name PersonSurname.
 * SignatureElement.GetFeatureValue has no branch for its identifier, so signature elements give
 * null for it.
 */
using PrilaDex.Resources;
using System;

namespace PrilaDex.DocumentsSystem.Services;

public class SignaturePersonSurameFeature : SimpleHiddenNonFilterableTextFeature, IListedDetailedElementFeature
{
    internal static readonly Guid _identifier = new Guid("{3566197D-A461-408c-9602-E3D6D89E6FB7}");

    public Guid Identifier
    {
        get { return _identifier; }
    }

    public string FeatureName
    {
        get { return PublicTextResource.commonOwner; }
    }

    public string Text
    {
        get { return PublicTextResource.commonOwner; }
    }

    public string XmlElementName
    {
        get { return "PersonSurname"; }
    }

    IListedDetailedElementType IListedDetailedElementFeature.GetElementType()
    {
        return base.GetElementType();
    }
}
