/*
 * One row of the template list, holding an identifier and four display strings that are set at
 * construction. GetFeatureValue maps the identifier of each template feature to the matching
 * string, and Type hands out a single TemplateElementType shared by all elements.
 */
using PrilaDex.ElectronicTaxDeclarations.Tools;
using Symfonia.Common.Defs;
using System;
using System.Drawing;

namespace PrilaDex.DocumentsSystem.Services
{
  public class TemplateElement : CListedDetailedElement, IListedDetailedElement
  {
    /// <summary>
    /// Static and created lazily on the first Type read, so every TemplateElement returns the same
    /// instance.
    /// </summary>
    private static TemplateElementType _elementtype = null;
    private Guid _identifier;
    private string _name;

    /// <summary>
    /// Type, default flag and activity are stored as display text, not as parsed values.
    /// </summary>
    private string _type;
    private string _isdefault;
    private string _active;

    internal TemplateElement(Guid identifier, string name, string type, string isdefault, string active)
    {
      _identifier = identifier;
      _name = name;

      _type = type;
      _isdefault = isdefault;
      _active = active;
    }

    #region IListedDetailedElement Members
    public override Guid Identifier
    {
      get
      {
        return _identifier;
      }
    }

    public override IListedDetailedElementType Type
    {
      get
      {
        if (_elementtype == null)
        {
          _elementtype = new TemplateElementType();
        }
        return _elementtype;
      }
    }

    /// <summary>
    /// Unknown identifiers yield null, and the preview column always shows the common Show text
    /// rather than stored data.
    /// </summary>
    public string GetFeatureValue(Guid featureId)
    {
      if (TemplateNameFeature._identifier == featureId)
        return _name;
      else if (TemplateTypeFeature._identifier == featureId)
        return _type;
      else if (TemplateDefaultFeature._identifier == featureId)
        return _isdefault;
      else if (TemplateActiveFeature._identifier == featureId)
        return _active;
      else if (TemplatePreviewFeature._identifier == featureId)
        return PrilaDex.Resources.PublicTextResource.commonShow;
      else
        return null;
    }

    /// <summary>
    /// Falls back to base.ToString() when no name was given.
    /// </summary>
    public override string GetPresentationString()
    {
      if (_name == null)
        return base.ToString();
      else
        return _name;
    }

    public Font CustomFont
    {
      get
      {
        return null;
      }
    }
    #endregion
  }
}
