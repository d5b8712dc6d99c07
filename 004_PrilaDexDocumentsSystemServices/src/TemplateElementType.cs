/*
 * Describes the template list: its identifier, XML name, help keywords, actions and feature
 * columns, together with the methods that supply its rows. The constructor fixes the column order
 * Name, Type, Default, Active, Preview, and these are the identifiers
 * TemplateElement.GetFeatureValue answers. GetElements returns a fixed set of nine TemplateElement
 * rows and ignores filters, while GetElementsCount reports zero on its own without calling
 * GetElements. Caught errors are recorded in the returned CResult rather than thrown.
 */
using PrilaDex.ElectronicTaxDeclarations.Tools;
using Symfonia.Common.Defs;
using System;
using System.Collections.Generic;

namespace PrilaDex.DocumentsSystem.Services
{
  public class TemplateElementType : IListedDetailedElementType
  {
    /// <summary>
    /// Fixed type identifier returned by Identifier and distinct from both stamp types.
    /// </summary>
    internal static readonly Guid _identifier = new Guid("{69c3bb7d-4495-4721-9f36-5da616c1042b}");
    internal static readonly string _xmlElementName = "Templates";

    /// <summary>
    /// TemplateDeleteAction is added to both lists as two separate instances, so it is offered both
    /// for the list and for selected rows.
    /// </summary>
    public TemplateElementType()
    {
      _listActions = new List<IListedDetailedElementTypeAction>();
      _listActions.Add(new TemplateAddNewAction());
      _listActions.Add(new TemplateDeleteAction());
      _elementActions = new List<IListedDetailedElementAction>();
      _elementActions.Add(new TemplateInvertActivityAction());
      _elementActions.Add(new TemplateSetAsDefaultAction());
      _elementActions.Add(new TemplateDeleteAction());
      _features = new List<IListedDetailedElementFeature>();
      _features.Add(new TemplateNameFeature());
      _features.Add(new TemplateTypeFeature());
      _features.Add(new TemplateDefaultFeature());
      _features.Add(new TemplateActiveFeature());
      _features.Add(new TemplatePreviewFeature());
    }

    #region IListedDetailedElementType Members
    public string XmlElementName
    {
      get
      {
        return _xmlElementName;
      }
    }

    public Guid Parent
    {
      get
      {
        return Guid.Empty;
      }
    }

    /// <summary>
    /// Virtual, so a subclass may override it; the base returns a fresh default EnableState on each
    /// read.
    /// </summary>
    public virtual EnableState Enable
    {
      get
      {
        return new EnableState();
      }
    }

    /// <summary>
    /// Returns the list instance built in the constructor, so changes made by a caller persist on
    /// this object.
    /// </summary>
    public List<IListedDetailedElementTypeAction> ListActions
    {
      get
      {
        return _listActions;
      }
    }
    private List<IListedDetailedElementTypeAction> _listActions;

    public List<IListedDetailedElementAction> ElementActions
    {
      get
      {
        return _elementActions;
      }
    }
    private List<IListedDetailedElementAction> _elementActions;

    public List<IListedDetailedElementFeature> Features
    {
      get
      {
        return _features;
      }
    }
    private List<IListedDetailedElementFeature> _features;

    /// <summary>
    /// No list image is supplied for templates.
    /// </summary>
    public System.Drawing.Image ListImage
    {
      get
      {
        return null;
      }
    }

    public bool InheritFromParent
    {
      get
      {
        return false;
      }
    }

    public Guid Identifier
    {
      get
      {
        return _identifier;
      }
    }

    public string Name
    {
      get
      {
        return EdsTextResource.Templates;
      }
    }

    /// <summary>
    /// Fixed help keyword strings, one for each screen kind.
    /// </summary>
    public String HelpKeyWordForFilter
    {
      get
      {
        return "150309";
      }
    }

    public String HelpKeyWordForList
    {
      get
      {
        return "150133";
      }
    }

    public String HelpKeyWordForChooseElement
    {
      get
      {
        return "150617";
      }
    }

    public String HelpKeyWordForChooseElements
    {
      get
      {
        return "150618";
      }
    }

    /// <summary>
    /// Null, so no default sorter is supplied.
    /// </summary>
    public IListedDetailedSorter DefaultSorter
    {
      get
      {
        return null;
      }
    }

    public bool PartialReadEnabled
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Sets the count to zero and returns a new CResult without reading the filters.
    /// </summary>
    public IResult GetElementsCount(out int elementCount, List<IListedDetailedElementFeatureGroupValue> filters)
    {
      CResult result = new CResult("TemplateElementType.GetElements");
      elementCount = 0;
      return result;
    }

    /// <summary>
    /// Every call builds new TemplateElement objects with the same fixed Guids and strings, so
    /// callers that match rows across calls must use the Guid, not the object reference.
    /// </summary>
    public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters)
    {
      elements = new List<IListedDetailedElement>();
      CResult result = new CResult("TemplateElementType.GetElements");
      try
      {
            // The fourth and fifth arguments are the default and active texts that TemplateElement
            // returns for the Default and Active features.
            elements.Add(new TemplateElement(new Guid("{6c4dab52-3077-4fa9-bb0c-25fb4833e59d}"), "Szablon miejski", "typ prosty", "Tak", "Tak"));
            elements.Add(new TemplateElement(new Guid("{0fe979ee-c600-40fe-bd0a-a012f815ae71}"), "Szablon wiejski", "typ złożony", "Nie", "Nie"));
            elements.Add(new TemplateElement(new Guid("{97206f20-2449-4081-92b9-56d012c4185b}"), "Szablon żeński", "ciemny typ", "Nie", "Nie wiem"));
            elements.Add(new TemplateElement(new Guid("{c87eb4c6-41ff-4279-8482-a83516bf6136}"), "Szablon męski", "typowy", "Nie", "Tak"));
            elements.Add(new TemplateElement(new Guid("{51dfac98-c99f-4104-bbd1-1bd4f1ac5a62}"), "Szablon nijaki", "nietypowy", "Nie", "Nie"));
            elements.Add(new TemplateElement(new Guid("{d4be2478-f1cc-4cca-bcaa-b8b51788228b}"), "Szablon niski", "podejrzany", "Nie", "Bardzo"));
            elements.Add(new TemplateElement(new Guid("{a3d6ac14-8b5f-45e3-af60-c8374495ba35}"), "Szablon wysoki", "typologiczny", "Nie", "Tak"));
            elements.Add(new TemplateElement(new Guid("{5b088e10-cca8-4d89-8c38-18cfb84535a0}"), "Szablon lewicowy", "typ wredny", "Nie", "Nie"));
            elements.Add(new TemplateElement(new Guid("{e2384fae-ecd3-48d8-9892-3b4c90494943}"), "Szablon prawicowy", "typ wymarły", "Nie", "Tak"));
      }
      catch (Exception e)
      {
        result.Add(e);
      }
      return result;
    }

    public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
    {
      CResult result = new CResult("TemplateElementType.GetElementsByGuids");
      elements = new List<IListedDetailedElement>();
      try
      {
        throw new NotImplementedException("TemplateElementType.GetElementsByGuids Do zaimplementowania chyba że niepotrzebne na ComboBoxes?");
      }
      catch (Exception e)
      {
        result.Add(e);
      }
      return result;
    }

    /// <summary>
    /// Partial reading is off, so this returns a null list and a new CResult whatever the arguments
    /// are.
    /// </summary>
    public IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters)
    {
      elements = null;
      return new CResult("GetPartialElements");
    }
    #endregion
  }
}
