/*
 * Defines the Preview column for template lists, derived from SimpleJustVisibleTextFeature rather
 * than SimpleTextFeature; TemplateElement.GetFeatureValue gives it a fixed Show text instead of
 * stored data.
 */
using PrilaDex.ElectronicTaxDeclarations.Tools;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
  public class TemplatePreviewFeature : SimpleJustVisibleTextFeature, IListedDetailedElementFeature
  {
    /// <summary>
    /// Written in upper case, unlike the other template feature identifiers; Guid parsing ignores
    /// case, so equality checks are unaffected.
    /// </summary>
    internal static readonly Guid _identifier = new Guid("{50939AFB-8AF3-45ca-A13A-9C1141FEFE67}");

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
        return PrilaDex.Resources.PublicTextResource.commonPreview;
      }
    }
    public string Text
    {
      get
      {
        return PrilaDex.Resources.PublicTextResource.commonPreview;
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
        return "Preview";
      }
    }
    #endregion
  }
}
