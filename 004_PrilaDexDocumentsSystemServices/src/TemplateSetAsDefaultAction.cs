/*
 * Element action for templates based on BaseSingleNotAllowEmptyAction, so _Perform receives one
 * TemplateElement rather than a list. The interface's Perform forwards the selection to the base,
 * and _Perform shows a warning through Messenger and returns a fresh CResult, leaving the
 * templates unchanged.
 */
using PrilaDex.ElectronicTaxDeclarations.Tools;
using Symfonia.Common.Defs;
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex.DocumentsSystem.Services
{
  public class TemplateSetAsDefaultAction : BaseSingleNotAllowEmptyAction<TemplateElement>, IListedDetailedElementAction
  {
    public string Name
    {
      get
      {
        return PrilaDex.Resources.PublicTextResource.commonSetAsDefault;
      }
    }

    /// <summary>
    /// Uses the same text as Name.
    /// </summary>
    public string ButtonName
    {
      get
      {
        return Name;
      }
    }

    /// <summary>
    /// No image is supplied for the menu or the button.
    /// </summary>
    public Image ContextMenuImage
    {
      get
      {
        return null;
      }
    }

    public Image ButtonImage
    {
      get
      {
        return ContextMenuImage;
      }
    }

    #region IListedDetailedElementAction Members
    protected override IResult _Perform(TemplateElement document)
    {
      CResult result = new CResult("TemplateSetAsDefaultAction.Perform");

      Messenger.ShowWarning("TODO: " + "TemplateSetAsDefaultAction.Perform" + "\n" + "Ustaw jako domyślny.");

      return result;
    }

    IResult IListedDetailedElementAction.Perform(IList<IListedDetailedElement> elementList)
    {
      return base.Perform(elementList);
    }
    #endregion
  }
}
