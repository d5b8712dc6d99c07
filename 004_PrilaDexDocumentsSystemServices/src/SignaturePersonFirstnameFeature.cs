/*
 * Hidden, non-filterable text feature with the "owner" label and the XML name PersonFirstname.
 * SignatureElement.GetFeatureValue has no branch for its identifier, so signature elements give
 * null for it.
 */
using PrilaDex.Resources;
using System;

namespace PrilaDex.DocumentsSystem.Services;

public class SignaturePersonFirstnameFeature : SimpleHiddenNonFilterableTextFeature, IListedDetailedElementFeature
{
    internal static readonly Guid _identifier = new Guid("{D9B00960-10D0-42bb-B85D-2AB5FAD431CA}");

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
        get { return "PersonFirstname"; }
    }

    IListedDetailedElementType IListedDetailedElementFeature.GetElementType()
    {
        return base.GetElementType();
    }
}
