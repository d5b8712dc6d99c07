/*
 * Element-only action offered for selected templates, based on BaseNotAllowEmptyAction. The
 * interface's Perform forwards the selection to the base, and _Perform shows a warning through
 * Messenger and returns a fresh CResult, leaving the templates unchanged.
 */
using PrilaDex.ElectronicTaxDeclarations.Tools;
using Symfonia.Common.Defs;
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex.DocumentsSystem.Services
{
  public class TemplateInvertActivityAction : BaseNotAllowEmptyAction<TemplateElement>, IListedDetailedElementAction
  {
    public string Name
    {
      get
      {
        return PrilaDex.Resources.PublicTextResource.commonInvertActivity;
      }
    }

    /// <summary>
    /// ButtonName repeats Name, so the button and the menu share one label.
    /// </summary>
    public string ButtonName
    {
      get
      {
        return Name;
      }
    }

    /// <summary>
    /// No image is supplied for either the menu or the button.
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
    /// <summary>
    /// Receives the selection as a List&lt;TemplateElement&gt; but does not read it.
    /// </summary>
    protected override IResult _Perform(List<TemplateElement> document)
    {
      CResult result = new CResult("TemplateInvertActivityAction.Perform");

      Messenger.ShowWarning("TODO: " + "TemplateInvertActivityAction.Perform" + "\n" + "Zmień aktywność.");

      return result;
    }

    IResult IListedDetailedElementAction.Perform(IList<IListedDetailedElement> elementList)
    {
      return base.Perform(elementList);
    }
    #endregion
  }
}
