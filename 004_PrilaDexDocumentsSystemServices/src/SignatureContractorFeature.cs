/*
 * Hidden, non-searchable text feature holding a signature's contractor owner. It shares the
 * "owner" label with the person feature but has the XML name Contractor. It is always fixed,
 * because _fixed starts true and nothing here changes it. ForeignSignatureContractorFilter filters
 * on this feature.
 */
using PrilaDex.Resources;
using System;

namespace PrilaDex.DocumentsSystem.Services;

public class SignatureContractorFeature : SimpleHiddenNonSearchableTextFeature, IListedDetailedElementFeature
{
    private bool _fixed = true;

    internal static readonly Guid _identifier = new Guid("{79c52f9b-3480-4a4d-8b57-897e0241bbc7}");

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
        get { return "Contractor"; }
    }

    public override bool Fixed
    {
        get { return _fixed; }
    }

    IListedDetailedElementType IListedDetailedElementFeature.GetElementType()
    {
        return base.GetElementType();
    }
}
