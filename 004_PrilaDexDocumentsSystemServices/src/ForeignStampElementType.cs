/*
 * Describes the list type for foreign stamps. The base StampElementType is built with own set to
 * false, so the feature set includes the contractor column. The count and list methods both fetch
 * through FSigns.GetForeignStamps with the caller's filters and wrap each ISign in a
 * ForeignStampElement, while lookup by Guids goes through FSigns._GetSigns. Each fetch method
 * records any caught exception in the returned CResult instead of throwing, so callers must
 * inspect that result.
 */
using System;
using System.Collections.Generic;

using Symfonia.Common.Defs;
using PrilaDex.Resources;
using PrilaDex.DocumentsSystem.Services.Resources;

namespace PrilaDex.DocumentsSystem.Services
{
  public class ForeignStampElementType : StampElementType, IListedDetailedElementType
  {
    /// <summary>
    /// Fixed type identifier returned by Identifier; OwnStampElementType uses a different one,
    /// which keeps the two stamp lists apart.
    /// </summary>
    internal static readonly Guid _identifier = new Guid("{2CCE7069-E07F-4c29-B9D5-098DFCA26D28}");
    internal static readonly string _xmlElementName = "ForeignStamps";

    /// <summary>
    /// Guid.Empty is the owner that the base constructor hands on to StampAddNewAction.
    /// </summary>
    public ForeignStampElementType()
      : base(false, Guid.Empty)
    { }

    /// <summary>
    /// Same as the parameterless form, except that StampAddNewAction receives the given owner Guid
    /// instead of Guid.Empty.
    /// </summary>
    public ForeignStampElementType(Guid ownerIdentifier)
      : base(false, ownerIdentifier)
    { }

    #region IListedDetailedElementType Members
    public string XmlElementName
    {
      get
      {
        return _xmlElementName;
      }
    }

    public Guid Identifier
    {
      get
      {
        return _identifier;
      }
    }

    // Element Type Name ///////////////////////////////////////////////////////
    public string Name
    {
      get
      {
        return SignTextResource.ForeignStamps;
      }
    }

    /// <summary>
    /// The help keywords are fixed strings, one for each screen kind, and differ from the set that
    /// OwnStampElementType returns.
    /// </summary>
    public string HelpKeyWordForFilter
    {
      get
      {
        return "150313";
      }
    }

    public string HelpKeyWordForList
    {
      get
      {
        return "150137";
      }
    }

    public string HelpKeyWordForChooseElement
    {
      get
      {
        return "150625";
      }
    }

    public string HelpKeyWordForChooseElements
    {
      get
      {
        return "150626";
      }
    }

    /// <summary>
    /// Returns a fresh default EnableState on each read.
    /// </summary>
    public EnableState Enable
    {
      get
      {
        return new EnableState();
      }
    }

    /// <summary>
    /// Counts by fetching the full filtered list and taking its size; elementsCount stays 0 if the
    /// fetch yields null or an exception is caught.
    /// </summary>
    public IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters)
    {
      CResult result = new CResult("ForeignStampElementType.GetElementsCount");
      elementsCount = 0;
      try
      {
        List<ISign> presentationElementList;
        result.CheckAndVerify(FSigns.GetForeignStamps(out presentationElementList, filters));
        if (presentationElementList != null)
          elementsCount = presentationElementList.Count;
      }
      catch (Exception e)
      {
        result.Add(e);
      }
      return result;
    }

    /// <summary>
    /// elements is assigned before the try, so the out parameter is non-null even when the fetch
    /// fails.
    /// </summary>
    public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters)
    {
      CResult result = new CResult("ForeignStampElementType.GetElements");
      elements = new List<IListedDetailedElement>();
      try
      {
        List<ISign> presentationElementList;
        result.CheckAndVerify(FSigns.GetForeignStamps(out presentationElementList, filters));
        foreach (var element in presentationElementList)
          elements.Add(new ForeignStampElement(element));
      }
      catch (Exception e)
      {
        result.Add(e);
      }
      return result;
    }

    public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
    {
      CResult result = new CResult("ForeignStampElementType.GetElementsByGuids");
      elements = new List<IListedDetailedElement>();
      try
      {
        List<ISign> stampPresentations;
        // The second argument is false here and true in OwnStampElementType, matching the own flag
        // each type passes to its base; no filters are passed, only the Guid list.
        result.CheckAndVerify(FSigns._GetSigns(true, false, out stampPresentations, null, guids));
        foreach (var stamp in stampPresentations)
        {
          elements.Add(new ForeignStampElement(stamp));
        }
      }
      catch (Exception e)
      {
        result.Add(e);
      }
      return result;
    }
    #endregion
  }
}
