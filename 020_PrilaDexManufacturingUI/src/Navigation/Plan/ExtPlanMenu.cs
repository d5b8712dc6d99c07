/*
 * Adds API window-control actions as buttons to a plan-production toolbar, picking the entity type
 * from the toolbar's name. Nothing is added unless the window-controls licence flag is set and the
 * current user holds the module's API_WindowControls permission. Each action that is neither
 * disabled nor hidden gets LookUpType set to that type. Only actions whose Mode includes Structure
 * and whose Target includes Form or Document are passed on to BarMenuManager.MenuButtonCreateApi.
 * An exception inside the block is caught and dropped, so buttons added before it stay and the
 * rest are skipped.
 */
using System;
using DevExpress.XtraBars;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Modules.Forte.Manufacturing;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Api;

namespace PrilaDex.Manufacturing.UI.Navigation.Plan
{
    /// <summary>
    /// Holds no state; all work happens in MenuExtPlanInitialize on the toolbar passed in.
    /// </summary>
    public static class ExtPlanMenu
    {
        #region Plan produkcji /Członek MenuAssembly/

        /// <summary>
        /// Inicjacja menu przycisków dla zakładki Plan produkcji
        /// </summary>
        public static void MenuExtPlanInitialize(Bar toolbar)
        {
            #region Dynamiczne zakładki
            // Dodaj menu APi
            try
            {
                // The && short-circuits, so the permission lookup runs only when the licence flag
                // is already true. The permission name is the module code followed by
                // API_WindowControls.
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(Session.UserId, $"{Module.Defs.ModuleCode}API_WindowControls"))
                {
                    // Only these two bar names are handled. The string switch compares exactly, so
                    // any other name, including a differently cased one, leaves the toolbar
                    // untouched.
                    switch (toolbar.BarName)
                    {
                        case "barDemands":
                            {
                                // The demand toolbar offers the actions registered for
                                // ProductionPlanDemand, and that type is also written into each
                                // action's LookUpType.
                                ApiAttribute[] apiWindowControls = ApiCollection.GetApi(typeof(ProductionPlanDemand));
                                foreach (ApiAttribute api in apiWindowControls)
                                {
                                    foreach (Api.Action aa in api.GetActions())
                                    {
                                        // LookUpType is assigned before the Mode and Target test,
                                        // so every visible action gets the type even if it ends up
                                        // with no button.
                                        if (aa.IsDisableOrHidden) continue;
                                        // ustawienie z jakiego formularza startujemy
                                        aa.LookUpType = typeof(ProductionPlanDemand);
                                        // Example: Mode with Structure and Target with Document
                                        // only passes this test; Target with neither Form nor
                                        // Document is skipped.
                                        if (aa.Mode.HasFlag(ApiActionMode.Structure)
                                            && (aa.Target.HasFlag(ApiActionTarget.Form) || aa.Target.HasFlag(ApiActionTarget.Document)))
                                        {
                                            // The caption argument is the action name only for
                                            // Form targets; a Document-only action is passed
                                            // string.Empty.
                                            BarMenuManager.MenuButtonCreateApi(
                                                ref toolbar,
                                                aa.Target.HasFlag(ApiActionTarget.Form) ? aa.Name : string.Empty,
                                                ButtonID.BtAction9,
                                                false,
                                                true, false, null, "", aa
                                            );
                                        }
                                    }
                                }
                            }
                            break;
                        case "barProductStructure":
                            {
                                // Same loop as the demand case, but for ProductionPlanDetail
                                // actions on the product-structure toolbar.
                                ApiAttribute[] apiWindowControls = ApiCollection.GetApi(typeof(ProductionPlanDetail));
                                foreach (ApiAttribute api in apiWindowControls)
                                {
                                    foreach (Api.Action aa in api.GetActions())
                                    {
                                        if (aa.IsDisableOrHidden) continue;
                                        // ustawienie z jakiego formularza startujemy
                                        aa.LookUpType = typeof(ProductionPlanDetail);
                                        if (aa.Mode.HasFlag(ApiActionMode.Structure)
                                            && (aa.Target.HasFlag(ApiActionTarget.Form) || aa.Target.HasFlag(ApiActionTarget.Document)))
                                        {
                                            BarMenuManager.MenuButtonCreateApi(
                                                ref toolbar,
                                                aa.Target.HasFlag(ApiActionTarget.Form) ? aa.Name : string.Empty,
                                                ButtonID.BtAction9,
                                                false,
                                                true, false, null, "", aa
                                            );
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch { }
            #endregion
        }

        #endregion


    }
}
