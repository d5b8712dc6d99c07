/*
 * Defines the Type column for template lists; TemplateElement.GetFeatureValue returns the
 * element's type text for this identifier, and searching on this column is turned off.
 */
using PrilaDex.ElectronicTaxDeclarations.Tools;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
  public class TemplateTypeFeature : SimpleTextFeature, IListedDetailedElementFeature
  {
    internal static readonly Guid _identifier = new Guid("{0ce03e0c-6c2f-44a5-bd4c-215b0c240c75}");

    #region IListedDetailedElementFeature Members
    public Guid Identifier
    {
      get
      {
        return _identifier;
      }
    }

    public string FeatureName
    {
      get
      {
        // The title and header text come from one resource.
        return PrilaDex.Resources.PublicTextResource.commonType;
      }
    }

    public string Text
    {
      get
      {
        return PrilaDex.Resources.PublicTextResource.commonType;
      }
    }
    #endregion

    #region IListedDetailedElementFeatureDefinition Members
    public override bool Searchable
    {
      get
      {
        return false;
      }
    }
    #endregion

    #region IXmlSerializable Members
    /// <summary>
    /// Element name used when this feature is written as XML.
    /// </summary>
    public string XmlElementName
    {
      get
      {
        return "Type";
      }
    }
    #endregion
  }
}
