/*
 * Text feature for a signature's source. It uses the common source text as label and has the XML
 * name Source. SignatureElement returns ISign.Source for it unchanged, with no formatting.
 */
using PrilaDex.Resources;
using System;

namespace PrilaDex.DocumentsSystem.Services;

public class SignatureSourceFeature : SimpleTextFeature, IListedDetailedElementFeature
{
    internal static readonly Guid _identifier = new Guid("{27ac7609-8f86-4fea-9afb-e067177e7515}");

    public Guid Identifier
    {
        get { return _identifier; }
    }

    public string FeatureName
    {
        get { return PublicTextResource.commonSource; }
    }

    public string Text
    {
        get { return PublicTextResource.commonSource; }
    }

    public string XmlElementName
    {
        get { return "Source"; }
    }

    IListedDetailedElementType IListedDetailedElementFeature.GetElementType()
    {
        return base.GetElementType();
    }
}
