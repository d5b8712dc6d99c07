/*
 * Yes/no feature for whether a signature is active. It uses the common "active" text as label, has
 * the XML name Active and is excluded from search. The constructor decides whether the feature is
 * fixed, and SignatureElement shows it as the Yes or No resource text.
 */
using PrilaDex.Resources;
using System;

namespace PrilaDex.DocumentsSystem.Services;

public class SignatureActiveFeature : SimpleYesNoFeature, IListedDetailedElementFeature
{
    internal static readonly Guid _identifier = new Guid("{fb8eb616-94a0-420f-9e7f-ddbf2e6387d6}");

    public Guid Identifier
    {
        get { return _identifier; }
    }

    public string FeatureName
    {
        get { return PublicTextResource.commonActive; }
    }

    public string Text
    {
        get { return PublicTextResource.commonActive; }
    }

    public string XmlElementName
    {
        get { return "Active"; }
    }

    public override bool Searchable
    {
        get
        {
            return false;
        }
    }

    bool _fixed;

    public override bool Fixed
    {
        get { return _fixed; }
    }

    public SignatureActiveFeature(bool fixedValue)
    {
        _fixed = fixedValue;
    }

    /// <summary>
    /// The explicit interface member forwards to the base implementation of GetElementType.
    /// </summary>
    IListedDetailedElementType IListedDetailedElementFeature.GetElementType()
    {
        return base.GetElementType();
    }
}
