/*
 * Describes the list type for own stamps. The base StampElementType gets own set to true, which
 * leaves out the contractor feature and passes true, with Guid.Empty as owner, to
 * StampAddNewAction. The count and list methods both fetch through FSigns.GetOwnStamps with the
 * caller's filters and wrap each ISign in an OwnStampElement, while lookup by Guids uses
 * FSigns._GetSigns. Failures are recorded in the returned CResult rather than thrown.
 */
using System;
using System.Collections.Generic;

using Symfonia.Common.Defs;
using PrilaDex.Resources;
using PrilaDex.DocumentsSystem.Services.Resources;

namespace PrilaDex.DocumentsSystem.Services
{
  public class OwnStampElementType : StampElementType, IListedDetailedElementType
  {
    /// <summary>
    /// Fixed type identifier, distinct from the one ForeignStampElementType uses.
    /// </summary>
    internal static readonly Guid _identifier = new Guid("{69D46E3E-BBE0-41b1-B0B4-B0BFDA6E77B1}");
    internal static readonly string _xmlElementName = "StampsOwn";

    /// <summary>
    /// Only a parameterless constructor exists, so the add action always receives Guid.Empty as
    /// owner.
    /// </summary>
    public OwnStampElementType()
      : base(true, Guid.Empty)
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
        return SignTextResource.OwnStamps; // "Pieczątki własne";
      }
    }

    /// <summary>
    /// Fixed help keyword strings, different from the foreign-stamp set.
    /// </summary>
    public string HelpKeyWordForFilter
    {
      get
      {
        return "150310";
      }
    }

    public string HelpKeyWordForList
    {
      get
      {
        return "150134";
      }
    }

    public string HelpKeyWordForChooseElement
    {
      get
      {
        return "150605";
      }
    }

    public string HelpKeyWordForChooseElements
    {
      get
      {
        return "150606";
      }
    }

    /// <summary>
    /// Returns a new default EnableState on every read.
    /// </summary>
    public EnableState Enable
    {
      get
      {
        return new EnableState();
      }
    }

    /// <summary>
    /// The count is the size of the full filtered list; it remains 0 when the fetch returns null or
    /// an exception is caught.
    /// </summary>
    public IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters)
    {
      CResult result = new CResult("OwnStampElementType.GetElementsCount");
      elementsCount = 0;
      try
      {
        List<ISign> presentationElementList;
        result.CheckAndVerify(FSigns.GetOwnStamps(out presentationElementList, filters));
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
      elements = new List<IListedDetailedElement>();
      CResult result = new CResult("OwnStampElementType.GetElements");
      try
      {
        List<ISign> presentationElementList;
        result.CheckAndVerify(FSigns.GetOwnStamps(out presentationElementList, filters));
        foreach (var element in presentationElementList)
          elements.Add(new OwnStampElement(element));
      }
      catch (Exception e)
      {
        result.Add(e);
      }
      return result;
    }

    public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
    {
      CResult result = new CResult("OwnStampElementType.GetElementsByGuids");
      elements = new List<IListedDetailedElement>();
      try
      {
        List<ISign> stampPresentations;
        // The second argument is true here and false in ForeignStampElementType, matching each
        // type's own flag; no filters are passed, only the guids.
        result.CheckAndVerify(FSigns._GetSigns(true, true, out stampPresentations, null, guids));
        foreach (var ownStamp in stampPresentations)
        {
          elements.Add(new OwnStampElement(ownStamp));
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
