/*
 * Text feature for the person who owns a signature. It uses the "owner" label, has the XML name
 * Person, and SignatureElement fills it with ISign.OwnerName. It is excluded from search. The
 * public constructor makes it not fixed, while code in the same assembly can make it fixed through
 * the internal overload.
 */
using PrilaDex.Resources;
using System;

namespace PrilaDex.DocumentsSystem.Services;

public class SignaturePersonFeature : SimpleTextFeature, IListedDetailedElementFeature
{
    internal static readonly Guid _identifier = new Guid("a4efed75-3216-44ea-bb82-f4be375b44f8");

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
        get { return "Person"; }
    }

    public override bool Searchable
    {
        get
        {
            return false;
        }
    }

    private bool _fixed;

    public override bool Fixed
    {
        get
        {
            return _fixed;
        }
    }

    public SignaturePersonFeature() : this(false)
    {
    }

    internal SignaturePersonFeature(bool __fixed)
    {
        _fixed = __fixed;
    }

    IListedDetailedElementType IListedDetailedElementFeature.GetElementType()
    {
        return base.GetElementType();
    }
}
