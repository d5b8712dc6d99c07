/*
 * Date feature for the start of a signature's validity. It has the XML name ValidFrom and is
 * excluded from search. SignatureElement formats ISign.Validfrom with CultureTools.DateTimeFormat,
 * so the element supplies text rather than a date value.
 */
using PrilaDex.Resources;
using System;

namespace PrilaDex.DocumentsSystem.Services;

public class SignatureValidFromFeature : SimpleDateFeature, IListedDetailedElementFeature
{
    internal static readonly Guid _identifier = new Guid("{9365d30f-cd4b-4330-96cd-6b278241c28e}");

    public Guid Identifier
    {
        get { return _identifier; }
    }

    public string FeatureName
    {
        get { return PublicTextResource.commonValidFrom; }
    }

    public string Text
    {
        get { return PublicTextResource.commonValidFrom; }
    }

    public string XmlElementName
    {
        get { return "ValidFrom"; }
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
