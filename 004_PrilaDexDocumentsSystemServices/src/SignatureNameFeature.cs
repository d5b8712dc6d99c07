/*
 * Text feature for a signature's name. It uses the common name text as label and has the XML name
 * Name. SignatureElement returns ISign.Name for it, the same text that GetPresentationString
 * shows.
 */
using PrilaDex.Resources;
using System;

namespace PrilaDex.DocumentsSystem.Services;

public class SignatureNameFeature : SimpleTextFeature, IListedDetailedElementFeature
{
    internal static readonly Guid _identifier = new Guid("{e9170ef0-f6dc-4637-9e4b-08d148d866ac}");

    public Guid Identifier
    {
        get { return _identifier; }
    }

    public string FeatureName
    {
        get { return PublicTextResource.commonName; }
    }

    public string Text
    {
        get { return PublicTextResource.commonName; }
    }

    public string XmlElementName
    {
        get { return "Name"; }
    }

    IListedDetailedElementType IListedDetailedElementFeature.GetElementType()
    {
        return base.GetElementType();
    }
}
