/*
 * Defines the Default column for template lists; TemplateElement.GetFeatureValue returns the
 * element's default-flag text for this identifier, and the column is excluded from search.
 */
using PrilaDex.ElectronicTaxDeclarations.Tools;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
  public class TemplateDefaultFeature : SimpleTextFeature, IListedDetailedElementFeature
  {
    internal static readonly Guid _identifier = new Guid("{cb28e23d-5f75-45de-9b3d-32043d90bc83}");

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
        // The title and header text share one resource.
        return PrilaDex.Resources.PublicTextResource.commonDefault;
      }
    }

    public string Text
    {
      get
      {
        return PrilaDex.Resources.PublicTextResource.commonDefault;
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
    /// Element name used when this feature is written as XML; the list type itself uses Templates.
    /// </summary>
    public string XmlElementName
    {
      get
      {
        return "Default";
      }
    }
    #endregion
  }
}
