/*
 * Defines the Active column for template lists; TemplateElement.GetFeatureValue matches this
 * identifier and returns the element's active text.
 */
using PrilaDex.ElectronicTaxDeclarations.Tools;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
  public class TemplateActiveFeature : SimpleTextFeature, IListedDetailedElementFeature
  {
    internal static readonly Guid _identifier = new Guid("{ee848ac7-db44-40b8-8d5f-20a2597cf43c}");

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
        // The name and header text come from the same resource, so the column title equals the
        // feature name.
        return PrilaDex.Resources.PublicTextResource.commonActive;
      }
    }

    public string Text
    {
      get
      {
        return PrilaDex.Resources.PublicTextResource.commonActive;
      }
    }
    #endregion

    #region IXmlSerializable Members
    public string XmlElementName
    {
      get
      {
        return "Active";
      }
    }
    #endregion

    /// <summary>
    /// Returns false, which excludes this column from search.
    /// </summary>
    public override bool Searchable
    {
      get
      {
        return false;
      }
    }
  }
}
