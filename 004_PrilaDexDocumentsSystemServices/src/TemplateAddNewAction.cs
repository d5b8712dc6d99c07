/*
 * Add-new action for template lists that works both as a list-level action and as an element
 * action. Each explicit interface member forwards to the BaseAllowEmptyAction implementation, and
 * the work itself sits in _Perform.
 */
using PrilaDex.ElectronicTaxDeclarations.Tools;
using Symfonia.Common.Defs;
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex.DocumentsSystem.Services
{
  public class TemplateAddNewAction : BaseAllowEmptyAction<TemplateElement>, IListedDetailedElementTypeAction, IListedDetailedElementAction
  {
    public string Name
    {
      get
      {
        return EdsTextResource.TemplateAddingNew;
      }
    }

    public string ButtonName
    {
      get
      {
        return PrilaDex.Resources.PublicTextResource.commonAddNew;
      }
    }

    public Image ContextMenuImage
    {
      get
      {
        return PrilaDex.Resources.PublicImageResource.Add_16;
      }
    }

    /// <summary>
    /// Reuses ContextMenuImage, so the button and the menu entry show the same icon.
    /// </summary>
    public Image ButtonImage
    {
      get
      {
        return ContextMenuImage;
      }
    }

    /// <summary>
    /// Shows a warning through Messenger and returns a fresh CResult; no template is created or
    /// changed.
    /// </summary>
    protected override IResult _Perform()
    {
      CResult result = new CResult("TemplateAddNewAction.Perform");

      Messenger.ShowWarning("TODO: " + "TemplateAddNewAction.Perform" + "\n" + "Dodawanie nowego szablonu.");

      return result;
    }

    #region IListedDetailedElementTypeAction Members
    /// <summary>
    /// Both Perform overloads route through the base class rather than calling _Perform directly.
    /// </summary>
    IResult IListedDetailedElementTypeAction.Perform()
    {
      return base.Perform();
    }

    /// <summary>
    /// AllowEmptyAction is taken from the base class and is not fixed here.
    /// </summary>
    bool IListedDetailedElementTypeAction.AllowEmptyAction
    {
      get
      {
        return base.AllowEmptyAction;
      }
    }
    #endregion

    #region IListedDetailedElementAction Members
    IResult IListedDetailedElementAction.Perform(IList<IListedDetailedElement> elementList)
    {
      return base.Perform(elementList);
    }
    #endregion
  }
}
