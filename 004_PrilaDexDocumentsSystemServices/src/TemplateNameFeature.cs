/*
 * Defines the Name column for template lists; TemplateElement.GetFeatureValue returns the
 * element's name for this identifier.
 */
using PrilaDex.ElectronicTaxDeclarations.Tools;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
  public class TemplateNameFeature : SimpleTextFeature, IListedDetailedElementFeature
  {
    internal static readonly Guid _identifier = new Guid("{c15bf346-af11-48ea-a4db-714ae4c6b61d}");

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
        return PrilaDex.Resources.PublicTextResource.commonName;
      }
    }

    public string Text
    {
      get
      {
        return PrilaDex.Resources.PublicTextResource.commonName;
      }
    }

    /// <summary>
    /// This feature keeps SimpleTextFeature's Searchable, unlike the type, default and active
    /// features, which turn searching off.
    /// </summary>
    public string XmlElementName
    {
      get
      {
        return "Name";
      }
    }
    #endregion
  }
}
