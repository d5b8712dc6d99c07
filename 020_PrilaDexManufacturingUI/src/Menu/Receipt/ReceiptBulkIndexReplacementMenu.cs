/*
 * Builds a single-group ribbon page for bulk index replacement in receipts. The ToolbarMG group
 * holds a list print button plus menu-mode API actions for ProductionReceiptToReplaceDetails. The
 * page and the group are attached first and filled afterwards.
 */
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Modules.Forte.Manufacturing;
using PrilaDex.Manufacturing.Core.Models;
namespace PrilaDex.Manufacturing.UI.Menu.Receipt
{
    /// <summary>
    /// Inicjalizacja menu
    /// </summary>
    public static class ReceiptBulkIndexReplacementMenu
    {
        //---------------------------------------------------------------------

        public static void MenuReceiptBulkIndexReplacementInitialize(DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl)
        {
            if (ribbonControl == null)
                return;

            DevExpress.XtraBars.Ribbon.RibbonPage rp = new("Ustawienia");

            // The page is added before its group is filled, and outside any try, so an exception
            // before the API block reaches the caller.
            ribbonControl.Pages.Add(rp);

            //--------------------------
            // RIBBON GROUP - MENU GŁÓWNE

            DevExpress.XtraBars.Ribbon.RibbonPageGroup rbg = PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as DevExpress.XtraBars.Ribbon.RibbonPageGroup;

            rp.Groups.Add(rbg);

            // create

            PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Wydruk listy", ButtonID.Labels, visibleCaption: true, beginGroup: true);

            //---------------------------------
            // PRZYCISKI DLA API

            try
            {
                // Only the API block is guarded; any failure in it just leaves the API buttons
                // out.
                if (Core.Services.Licence.IsWindowControlsRegistered && Common.Services.Permissions.VeryfyPermissions.CheckPermissions(Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    foreach (Api.ApiAttribute api in Api.ApiCollection.GetApi(typeof(ProductionReceiptToReplaceDetails)))
                    {
                        foreach (Api.Action action in api.GetActions())
                        {
                            if (action.IsDisableOrHidden)
                                continue;

                            // LookUpType is set before the mode check, so even actions that get no
                            // button are tied to this type.
                            action.LookUpType = typeof(ProductionReceiptToReplaceDetails);

                            // Here actions need the Menu mode flag, not Button, and they go into
                            // the same ToolbarMG group.
                            if (action.Mode.HasFlag(Api.ApiActionMode.Menu))
                            {
                                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreateApi(ref rbg, action.Target.HasFlag(Api.ApiActionTarget.GlyphButton) ? action.Name : string.Empty, ButtonID.Link, visibleCaption: false, beginGroup: true, api: action);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // EndOfApi
        }

        //---------------------------------------------------------------------
    } // ReceiptBulkIndexReplacementMenu
}
