/*
 * Shared base for the own and foreign stamp list types. Once per instance it builds the list
 * actions, the per-element actions and the feature columns, and it supplies the parts of
 * IListedDetailedElementType that both subclasses have in common. The own flag decides whether a
 * contractor feature is included and is passed, together with the owner Guid, to
 * StampAddNewAction. Partial reading is switched off, and GetPartialElements hands back a null
 * list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Symfonia.Common.Defs;
using PrilaDex.Resources;
using PrilaDex.DocumentsSystem.Services.Resources;

namespace PrilaDex.DocumentsSystem.Services
{
  public abstract class StampElementType
  {
    /// <summary>
    /// The feature order is Name, Contractor (only when own is false), ValidFrom, ValidTo, Active,
    /// Default.
    /// </summary>
    public StampElementType(bool own, Guid OwnerIdentifier)
    {
      _listActions = new List<IListedDetailedElementTypeAction>();
      _listActions.Add(new StampAddNewAction(own, OwnerIdentifier));
      _listActions.Add(new StampDeleteAction());
      _elementActions = new List<IListedDetailedElementAction>();
      _elementActions.Add(new StampShowCertificateAction());
      _elementActions.Add(new StampInvertActivityAction());
      _elementActions.Add(new StampSetAsDefaultAction());
      _features = new List<IListedDetailedElementFeature>();
      _features.Add(new StampNameFeature());
      if (!own)
        _features.Add(new StampContractorFeature());
      _features.Add(new StampValidFromFeature());
      _features.Add(new StampValidToFeature());
      _features.Add(new StampActiveFeature(false));
      _features.Add(new StampDefaultFeature(false));
    }

    #region IListedDetailedElementType Members
    public Guid Parent
    {
      get
      {
        return Guid.Empty;
      }
    }

    /// <summary>
    /// The same list instance is returned each time, so changes made by one caller are seen by
    /// every later reader of this type object.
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

    public Image ListImage
    {
      get
      {
        return PrilaDex.Resources.PublicImageResource.Qualification_16;
      }
    }

    public bool InheritFromParent
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Virtual, so a subclass may override it; the base supplies null.
    /// </summary>
    public virtual IListedDetailedSorter DefaultSorter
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
    /// Ignores all of its arguments, sets the list to null and returns a new CResult.
    /// </summary>
    public IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters)
    {
      elements = null;
      return new CResult("GetPartialElements");
    }
    #endregion
  }
}
