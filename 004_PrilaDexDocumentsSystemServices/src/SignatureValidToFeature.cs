/*
 * Date feature for the end of a signature's validity. It has the XML name ValidTo and is excluded
 * from search. SignatureElement formats ISign.Validto with CultureTools.DateTimeFormat, so the
 * element supplies text rather than a date value.
 */
using PrilaDex.Resources;
using System;

namespace PrilaDex.DocumentsSystem.Services;

public class SignatureValidToFeature : SimpleDateFeature, IListedDetailedElementFeature
{
    internal static readonly Guid _identifier = new Guid("{754c3fb9-f041-4879-a609-004e880a1a73}");

    public Guid Identifier
    {
        get { return _identifier; }
    }

    public string FeatureName
    {
        get { return PublicTextResource.commonValidTo; }
    }

    public string Text
    {
        get { return PublicTextResource.commonValidTo; }
    }

    public string XmlElementName
    {
        get { return "ValidTo"; }
    }

    public override bool Searchable
    {
        get
        {
            return false;
        }
    }

    IListedDetailedElementType IListedDetailedElementFeature.GetElementType()
    {
        return base.GetElementType();
    }
}
