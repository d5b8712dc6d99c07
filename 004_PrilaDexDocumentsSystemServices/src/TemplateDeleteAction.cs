/*
 * Delete action for templates that TemplateElementType registers twice, as separate instances,
 * once as a list action and once as an element action. It derives from BaseNotAllowEmptyAction,
 * and each explicit interface member forwards to that base.
 */
using PrilaDex.ElectronicTaxDeclarations.Tools;
using Symfonia.Common.Defs;
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex.DocumentsSystem.Services
{
  public class TemplateDeleteAction : BaseNotAllowEmptyAction<TemplateElement>, IListedDetailedElementTypeAction, IListedDetailedElementAction
  {
    public string Name
    {
      get
      {
        return EdsTextResource.TemplateDeleting;
      }
    }

    public string ButtonName
    {
      get
      {
        return PrilaDex.Resources.PublicTextResource.commonDelete;
      }
    }

    public Image ContextMenuImage
    {
      get
      {
        return PrilaDex.Resources.PublicImageResource.Delete_16;
      }
    }

    /// <summary>
    /// Uses the same image as the context menu entry.
    /// </summary>
    public Image ButtonImage
    {
      get
      {
        return ContextMenuImage;
      }
    }

    #region IListedDetailedElementTypeAction Members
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
    /// <summary>
    /// Receives the selected elements as a List&lt;TemplateElement&gt;, shows a warning through
    /// Messenger and returns a fresh CResult without deleting anything.
    /// </summary>
    protected override IResult _Perform(List<TemplateElement> document)
    {
      CResult result = new CResult("TemplateDeleteAction.Perform");

      Messenger.ShowWarning("TODO: " + "TemplateDeleteAction.Perform" + "\n" + "Usuwanie szablonu.");

      return result;
    }

    IResult IListedDetailedElementAction.Perform(IList<IListedDetailedElement> elementList)
    {
      return base.Perform(elementList);
    }
    #endregion
  }
}
