/*
 * Yes/no feature for whether a signature is the default one. It uses the common "default" text as
 * label and has the XML name Default. SignatureElement fills it from ISign.Default as the Yes or
 * No resource text, and the constructor decides whether the feature is fixed.
 */
using PrilaDex.Resources;
using System;

namespace PrilaDex.DocumentsSystem.Services;

public class SignatureDefaultFeature : SimpleYesNoFeature, IListedDetailedElementFeature
{
    internal static readonly Guid _identifier = new Guid("{c6d099b0-18b2-4e96-b870-280483e67eb2}");

    public Guid Identifier
    {
        get { return _identifier; }
    }

    public string FeatureName
    {
        get { return PublicTextResource.commonDefault; }
    }

    public string Text
    {
        get { return PublicTextResource.commonDefault; }
    }

    public string XmlElementName
    {
        get { return "Default"; }
    }

    bool _fixed;

    public override bool Fixed
    {
        get { return _fixed; }
    }

    public SignatureDefaultFeature(bool fixedValue)
    {
        _fixed = fixedValue;
    }

    IListedDetailedElementType IListedDetailedElementFeature.GetElementType()
    {
        return base.GetElementType();
    }
}
