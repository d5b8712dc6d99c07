/*
 * Handles the planning document's menu commands and its demand and structure editing. A button ID
 * sent to FrmPlanning_OtherMenuButtonClick picks the action: approving the plan and generating
 * orders, opening a printout, opening or clearing the schedule, scripting, or running an API
 * action. Printout layouts are kept as ProductionProductLabel records in the same unit of work
 * (uow). A default record is created from the built-in report the first time a fixed printout is
 * opened. All handlers read and change the shared MainObject plan. The schedule field holds an
 * open scheduler document until its form closes, and _script holds the compiled script. Removing
 * demand lines marks the structure and schedule as no longer calculated.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTreeList;
using PrilaDex.Manufacturing.UI.UI;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using DevExpress.XtraBars.Docking2010.Views;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.Core.BaseObjects;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.UI.Printing;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Exceptions;
using Manufacture.UI;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Navigation.Plan;
using PrilaDex.Manufacturing.Core.Scripting.Globals;
using Action = PrilaDex.Manufacturing.Api.Action;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmPlanning : UIBaseDoc
    {
        public void FrmPlanning_OtherMenuButtonClick(int buttonID, Object itemKey)
        {
            // The int is cast to ButtonID. A value that matches none of the cases falls through
            // the switch and does nothing.
            switch ((ButtonID)buttonID)
            {
                case ButtonID.Zatwierdz:

                  // Only a plan in progress can be approved; any other status goes to the warning
                  // in the else branch.
                  if (MainObject.Status == PlanningStatus.InProgress)
                  {
                    // CloseEditor ends any in-cell edit in the tree and the demand grid, saving
                    // the typed value, so validation and order generation see it.
                    treeListProducts.CloseEditor();
                    gvDemand.CloseEditor();

                    // Approval is refused while a lock exists for "ProductionSchedule" with key
                    // "0". The scheduler button below checks the same name without a key.
                    if (Globals.CheckLockExists("ProductionSchedule", "0"))
                    {
                      XtraMessageBox.Show("Harmonogram główny jest zablokowany do edycji.\nNie można w tym czasie zatwierdzić planu.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                      return;
                    }

                    if (XtraMessageBox.Show("Czy jesteś pewien że chcesz zatwierdzić ten plan?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                      // The status text is set before the try. The finally block clears it and
                      // stops progress on every exit from the try, including the early return
                      // after the conflict question.
                      UIGlobals.UISession.Status("Zatwierdzanie i generowanie zleceń ...", true);

                      try
                      {
                        // When validation reports conflicts, the list is shown as a non-modal MDI
                        // child, so it stays visible while the user answers the question that
                        // follows. Its ID is built from this form's Name.
                        if (!MainObject.ValidateScheduleConflicts())
                        {
                          frmPlanningConflicts frmPlanningConflicts = new frmPlanningConflicts(MainObject.ScheduleConflicts, "Lista konfliktów harmonogramu")
                          {
                            ID = Name + "PlanningConflicts",
                            MdiParent = UIGlobals.UISession.UIMain
                          };

                          frmPlanningConflicts.Show();

                          if (XtraMessageBox.Show($"Plan zawiera konflikty z operacjami zleceń bądź innych planów!{Environment.NewLine}Czy kontynuować generowanie zleceń?",
                                                      "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                          { UIGlobals.UISession.Status("", true); return; }
                        }

                        // Progress starts only after all questions are answered, so cancelling at
                        // the conflict prompt never starts it.
                        UIGlobals.UISession.StartProgress("Generowanie zleceń ...");

                        MainObject.GenerateOrders();
                        // The controls and the product tree are refreshed after generation so the
                        // form shows the plan's new state.
                        SetControlsState();
                        treeListProducts.Refresh();
                      }
                      catch (ValidationError ex) { UIGlobals.UISession.StopProgress(); XtraMessageBox.Show(ex.Message); }
                      catch (Exception ex)
                      {
                        UIGlobals.UISession.StopProgress();
                        UIErrorMessage uiErrorMessage = new UIErrorMessage("Błąd podczas obsługi zdarzenia planu.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                        uiErrorMessage.ShowDialog();
                      }
                      finally
                      {
                        UIGlobals.UISession.StopProgress();
                        UIGlobals.UISession.Status("", true);
                      }
                    }
                  }
                  else
                  {
                    XtraMessageBox.Show("Plan jest już zatwierdzony albo anulowany.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                  }
                  break;
                case ButtonID.ZakladkaPlanPrzycisk:

                // Each fixed printout uses the same pattern. It looks up the first active record
                // marked as default for its group, here "Plan", and loads the layout from its
                // stored bytes. If none exists, it saves the built-in report's layout into a new
                // default record and commits it, so the next click finds and loads that record.
                XtraReport xtraReport = new PrintoutPlanning();
                // Only the first match is used if several active defaults share the group.
                var planPrint = uow.Query<ProductionProductLabel>().Where(x => x.Group == "Plan" && x.IsDefaultForSelectedGroup == true && x.Active == true).FirstOrDefault();

                if (planPrint != null)
                {
                  using (System.IO.MemoryStream ms = new MemoryStream(planPrint.File))
                  {
                    xtraReport.LoadLayout(ms);
                  }
                }

                else
                {
                  // A new record gets Name "domyślny" and a Code equal to its group. The "Rozne"
                  // case below can later find it by that Code.
                  planPrint = new ProductionProductLabel(uow)
                  {
                    Group = "Plan",
                    Name = "domyślny",
                    Code = "Plan"
                  };

                  using (MemoryStream ms = new MemoryStream())
                  {
                    xtraReport.SaveLayout(ms);
                    byte[] data = ms.ToArray();
                    planPrint.File = data;
                  }
                  planPrint.IsDefaultForSelectedGroup = true;
                  planPrint.Active = true;
                  uow.CommitChanges();
                }


                // The preview ID joins the plan's document number with the printout kind, so each
                // plan and each printout kind gets its own ID.
                Printing.UIPrintoutPreview uIPrintoutPreview = new Printing.UIPrintoutPreview(xtraReport, planPrint, MainObject, uow)
                {
                  ID = MainObject.DocNumber + "PrintoutPlanning"
                };

                UIGlobals.ManufactureMain.SwitchFormInstance(uIPrintoutPreview);
                  break;
            // Same lookup-or-create pattern for the "Plan półprodukty bilans" group. It reuses the
            // xtraReport variable declared in the first case, because all sections of a switch
            // share one scope.
            case ButtonID.ZakladkaPlanPolprodukyBilansPrzycisk:

                xtraReport = new PrintoutPlanningSemiproductsGrouped();
                var planSemiproductsGroupedPrint = uow.Query<ProductionProductLabel>().Where(x => x.Group == "Plan półprodukty bilans" && x.IsDefaultForSelectedGroup == true && x.Active == true).FirstOrDefault();

                if (planSemiproductsGroupedPrint != null)
                {
                    using (System.IO.MemoryStream ms = new MemoryStream(planSemiproductsGroupedPrint.File))
                    {
                        xtraReport.LoadLayout(ms);
                    }
                }

                else
                {
                    planSemiproductsGroupedPrint = new ProductionProductLabel(uow)
                    {
                        Group = "Plan półprodukty bilans",
                        Name = "domyślny",
                        Code = "Plan półprodukty bilans"
                    };

                    using (MemoryStream ms = new MemoryStream())
                    {
                        xtraReport.SaveLayout(ms);
                        byte[] data = ms.ToArray();
                        planSemiproductsGroupedPrint.File = data;
                    }
                    planSemiproductsGroupedPrint.IsDefaultForSelectedGroup = true;
                    planSemiproductsGroupedPrint.Active = true;
                    uow.CommitChanges();
                }


                Printing.UIPrintoutPreview uIPrintoutPreview1 = new Printing.UIPrintoutPreview(xtraReport, planSemiproductsGroupedPrint, MainObject, uow)
                {
                    ID = MainObject.DocNumber + "PrintoutPlanningSemiproductsGrouped"
                };

                UIGlobals.ManufactureMain.SwitchFormInstance(uIPrintoutPreview1);
                break;
            case ButtonID.PlanPozycjeMagazynowe:
              // BeginUpdate here pairs with EndUpdate at the end of this case and spans the reset
              // and the preview setup.
              grdReceiptMaterials.BeginUpdate();
              xtraReport = new PrintoutPlanningMaterials();
              var planMaterialPrint = uow.Query<ProductionProductLabel>().Where(x => x.Group == "Plan pozycje magazynowe" && x.IsDefaultForSelectedGroup == true && x.Active == true).FirstOrDefault();

              if (planMaterialPrint != null)
              {
                using (System.IO.MemoryStream ms = new MemoryStream(planMaterialPrint.File))
                {
                  xtraReport.LoadLayout(ms);
                }
              }

              else
              {
                planMaterialPrint = new ProductionProductLabel(uow)
                {
                  Group = "Plan pozycje magazynowe",
                  Name = "domyślny",
                  Code = "Plan pozycje magazynowe"
                };

                using (MemoryStream ms = new MemoryStream())
                {
                  xtraReport.SaveLayout(ms);
                  byte[] data = ms.ToArray();
                  planMaterialPrint.File = data;
                }
                planMaterialPrint.IsDefaultForSelectedGroup = true;
                planMaterialPrint.Active = true;
                uow.CommitChanges();
              }

              // Only the materials printout and the template printouts call Reset on the plan
              // before the preview is built.
              MainObject.Reset();

              Printing.UIPrintoutPreview uIPrintoutPreview2 = new Printing.UIPrintoutPreview(xtraReport, planMaterialPrint, MainObject, uow)
              {
                ID = MainObject.DocNumber + "PrintoutPlanningMaterials"
              };

              UIGlobals.ManufactureMain.SwitchFormInstance(uIPrintoutPreview2);
              // After the preview is set up, the focused-node handler is rerun with the tree's
              // current node. Any exception it throws is swallowed.
              try { TreeListProducts_FocusedNodeChanged(null, new FocusedNodeChangedEventArgs(null, treeListProducts.FocusedNode)); } catch { }
              grdReceiptMaterials.EndUpdate();
              break;
            case ButtonID.PlanOperacje:
              // Same lookup-or-create pattern for the "Plan operacje" group.
              xtraReport = new PrintoutPlanningOperations();
              var planoperationPrint = uow.Query<ProductionProductLabel>().Where(x => x.Group == "Plan operacje" && x.IsDefaultForSelectedGroup == true && x.Active == true).FirstOrDefault();

              if (planoperationPrint != null)
              {
                using (System.IO.MemoryStream ms = new MemoryStream(planoperationPrint.File))
                {
                  xtraReport.LoadLayout(ms);
                }
              }

              else
              {
                planoperationPrint = new ProductionProductLabel(uow)
                {
                  Group = "Plan operacje",
                  Name = "domyślny",
                  Code = "Plan operacje"
                };

                using (MemoryStream ms = new MemoryStream())
                {
                  xtraReport.SaveLayout(ms);
                  byte[] data = ms.ToArray();
                  planoperationPrint.File = data;
                }
                planoperationPrint.IsDefaultForSelectedGroup = true;
                planoperationPrint.Active = true;
                uow.CommitChanges();
              }


              Printing.UIPrintoutPreview uIPrintoutPreview3 = new Printing.UIPrintoutPreview(xtraReport, planoperationPrint, MainObject, uow)
              {
                ID = MainObject.DocNumber + "PrintoutPlanningOperations"
              };

              UIGlobals.ManufactureMain.SwitchFormInstance(uIPrintoutPreview3);
              break;
            case ButtonID.Rozne:

              // itemKey must be an ItemClickEventArgs whose link belongs to a BarSubItem. The
              // submenu caption chooses the report class, and any unlisted caption falls back to
              // PrintoutPlanning.
              switch (((BarSubItem)((ItemClickEventArgs)itemKey).Link.LinkedObject).Caption)
              {
                case "Plan":
                  xtraReport = new PrintoutPlanning();
                  break;
                case "Plan pozycje magazynowe":
                  xtraReport = new PrintoutPlanningMaterials();
                  break;
                case "Plan operacje":
                  xtraReport = new PrintoutPlanningOperations();
                  break;
                case "Plan półprodukty bilans":
                  xtraReport = new PrintoutPlanningSemiproductsGrouped();
                  break;
                default:
                  xtraReport = new PrintoutPlanning();
                  break;
              }



              // The template is matched by group = submenu caption and Code = clicked item
              // caption, without the Active or default filters. For example, submenu "Plan
              // operacje" and item "Plan operacje" find the default record created by the
              // PlanOperacje case.
              var currentPrint = uow.Query<ProductionProductLabel>().Where(x => x.Group == ((BarSubItem)((ItemClickEventArgs)itemKey).Link.LinkedObject).Caption && x.Code == ((ItemClickEventArgs)itemKey).Item.Caption).FirstOrDefault();

              if (currentPrint != null)
              {
                using (System.IO.MemoryStream ms = new MemoryStream(currentPrint.File))
                {
                  xtraReport.LoadLayout(ms);
                }

                MainObject.Reset();

                // The item caption is part of the ID, so different templates of one plan get
                // different IDs.
                Printing.UIPrintoutPreview uIPrintoutPreviewDyn = new Printing.UIPrintoutPreview(xtraReport, currentPrint, MainObject, uow)
                {
                  ID = MainObject.DocNumber + "PrintoutPlanning_" + ((ItemClickEventArgs)itemKey).Item.Caption
                };

                UIGlobals.ManufactureMain.SwitchFormInstance(uIPrintoutPreviewDyn);
              }
              else
              {
                // Unlike the fixed printouts, a missing template is not created. The error shows
                // the group and the code that were looked up.
                UIErrorMessage uiErrorMessage = new UIErrorMessage("Szablon nie został odnaleziony w bazie",
                  ((BarSubItem)((ItemClickEventArgs)itemKey).Link.LinkedObject).Caption + "\n\n" + ((ItemClickEventArgs)itemKey).Item.Caption,
                  "Błąd", MessageBoxIcon.Error);

                uiErrorMessage.ShowDialog();
              }
              break;
            case ButtonID.PrzycickPlanProdukcji:
              // The scheduler opens only after the structure has been calculated. Removing demand
              // lines clears that flag again.
              if (!MainObject.IsStructureCalculated)
              {
                XtraMessageBox.Show("Proszę najpierw przeliczyć strukturę!");
              }
              else
              {
                // Only answering No at the lock prompt returns. Answering Yes continues with the
                // same call as when no lock exists.
                if (Globals.CheckLockExists("ProductionSchedule"))
                  if (XtraMessageBox.Show("Harmonogram produkcji jest zablokowany do edycji.\nNie można edytować harmonogramu dla planu w trakcie edycji innych harmonogramów.\n\nCzy chcesz otworzyć go w trybie tylko do odczytu?",
                    "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;

                // A schedule ID of 0 is passed as an empty string; any other ID as its decimal
                // text, e.g. 42 becomes "42".
                string scheduleID = MainObject.Schedule.ID != 0 ? MainObject.Schedule.ID.ToString() : string.Empty;

                // The scheduler gets the schedule ID, the plan and this form. The result is kept
                // in the schedule field and may be null if the returned object is not a
                // BaseDocument.
                schedule = UIGlobals.ManufactureMain.SwitchFormGetDocument(typeof(UIScheduler),
                  new object[] { scheduleID, MainObject, this }, false) as BaseDocument;

                if (schedule != null)
                {
                  // Controls are set with false while the scheduler is open.
                  // UIScheduler_FormClosed sets them back with true and clears the field.
                  schedule.Form.FormClosed += UIScheduler_FormClosed;
                  SetControlsState(false);
                }
              }
              break;
            case ButtonID.PlanCzyscHarmonogram:
              // Answering No returns before the schedule is cleared.
              if (XtraMessageBox.Show("Czy jesteś pewien że chcesz wyczyścić harmonogram?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
              MainObject.ClearSchedule();
              break;
            case ButtonID.PrzyciskScript:
              ShowScriptingWindow();
              break;
            case ButtonID.Action:
              {
                // Runs only when the clicked item carries an Action in its Tag; other clicks with
                // this ID do nothing.
                if (itemKey is ItemClickEventArgs && (((ItemClickEventArgs)itemKey).Item.Tag is Action))
                {
                  // The ApiContext gets these objects in this fixed order: session, plan, unit of
                  // work, controls, form, grid tab group. A focused element may follow as the
                  // seventh entry.
                  ArrayList args = new ArrayList();
                  args.Add(UIGlobals.UISession);
                  args.Add(MainObject);
                  args.Add(uow);
                  args.Add(Controls);
                  args.Add(this);
                  args.Add(tabbedControlGroupAllGrids);

                  try
                  {
                    // For a demand lookup, the focused grid row handle is mapped to its
                    // data-source index. For a detail lookup, the focused tree node's Id is used
                    // as the index into ProductionPlanDetails.
                    if (((Action)((ItemClickEventArgs)itemKey).Item.Tag).LookUpType == typeof(ProductionPlanDemand))
                    {
                      args.Add(MainObject.ProductionPlanDemands[gvDemand.GetDataSourceRowIndex(gvDemand.FocusedRowHandle)]);
                    }
                    if (((Action)((ItemClickEventArgs)itemKey).Item.Tag).LookUpType == typeof(ProductionPlanDetail))
                    {
                      args.Add(MainObject.ProductionPlanDetails[treeListProducts.FocusedNode.Id]);
                    }
                  }
                  catch
                  {
                    // When nothing usable is focused, the message is shown, but execution
                    // continues. The action still runs, with only the six base entries.
                    XtraMessageBox.Show("Wskaż element dla wykonania operacji.");
                  }


                  ((Action)((ItemClickEventArgs)itemKey).Item.Tag).Invoke(((Action)((ItemClickEventArgs)itemKey).Item.Tag).ApiType.GetConstructors()[0].Invoke(new object[] { }),
                              new ApiContext(args, Globals.BISession));

                }
              }
              break;
          }
        }
        
        public void ShowScriptingWindow()
        {
            // The script editor is modal and gets the plan as its context. A script is taken over
            // only if compilation produced one; closing without a compiled script keeps the
            // current one.
            var scriptingViewModel = new ScriptingViewModel<IPlanScript>(new ProductionPlanScriptBuilder());
            var regionView = new ScriptingView(scriptingViewModel);
            scriptingViewModel.Context = MainObject;
            regionView.ShowDialog();

            if (scriptingViewModel.CompiledScript != null)
            {
                Script = scriptingViewModel.CompiledScript;
                Script.Plan = MainObject;
            }
        }

        public IPlanScript Script
        {
            get
            {
                // Returns the stored script, which may be null.
                return _script;
            }
            set
            {
                // Whether the value is null or not, it is also copied into MainObject.Script, so
                // the form and the plan always point to the same script. A non-null script is
                // linked to the plan first.
                _script = value;
                if (_script != null)
                {
                    Script.Plan = MainObject;
                }
                MainObject.Script = _script;
            }
        }

        private void UIScheduler_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Re-enables the controls that were turned off when the scheduler opened, and drops
            // the stored scheduler document.
            SetControlsState(true);
            schedule = null;
        }

        public void RepositoryItemButtonEditDemandCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter adds the typed code as a demand line and empties the box. The emptied box
            // holds "" rather than null, so a second Enter passes "" to AddDemand.
            if (e.KeyCode == Keys.Return)
            {
                if (((TextEdit)sender).EditValue != null)
                {
                    AddDemand(((TextEdit)sender).EditValue.ToString());
                    ((TextEdit)sender).EditValue = "";
                }
            }
        }
        
        #region Zakladka Struktura Przycisk
        public void BtnCalculateStructure_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Expands the detail levels of the plan's structure, then rereads the tree's data
            // source to show them.
            UIGlobals.UISession.StartProgress("Przeliczanie struktury technologii");
            MainObject.ExpandDetailLevels();
            treeListProducts.RefreshDataSource();
            UIGlobals.UISession.StopProgress();
        }

        public void btnShrinkTree_ItemClick(object sender, ItemClickEventArgs e)
        {
            treeListProducts.CollapseAll();
        }

        public void BtnAggregate_ItemClick_1(object sender, ItemClickEventArgs e)
        {
            // Aggregation needs CheckDemand to pass. The message says a technology or a valid
            // quantity is missing on a plan line.
            if (!MainObject.CheckDemand())
            {
                XtraMessageBox.Show("Brak wybranej technologii lub poprawnej ilości w pozycji planu!");
                return;
            }

            UIGlobals.UISession.StartProgress("Przeliczanie struktury technologii");
            // The tree is detached from its data and BeginUpdate is called twice, matched by the
            // two EndUpdate calls after the data source is reattached.
            treeListProducts.BeginUpdate();
            treeListProducts.DataSource = null;
            treeListProducts.BeginUpdate();
            
            // false runs aggregation without details. A ValidationError shows its message, and the
            // tree is still rebound to the plan's detail list afterwards.
            try { MainObject.AggregateDemand(false); }
            catch (ValidationError ex) { UIGlobals.UISession.StopProgress(); XtraMessageBox.Show(ex.Message); }

            treeListProducts.EndUpdate();
            treeListProducts.DataSource = MainObject.ProductionPlanDetails;           
            treeListProducts.EndUpdate();

            UIGlobals.UISession.StopProgress();
        }

        public void BtnAggregateWithDetails_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!MainObject.CheckDemand())
            {
                XtraMessageBox.Show("Brak wybranej technologii lub poprawnej ilości w pozycji planu!");
                return;
            }

            UIGlobals.UISession.StartProgress("Przeliczanie struktury technologii");
            treeListProducts.BeginUpdate();
            treeListProducts.DataSource = null;       

            // Same as plain aggregation but with details, using a single BeginUpdate/EndUpdate
            // pair around the rebinding.
            try { MainObject.AggregateDemand(true); }
            catch (ValidationError ex) { UIGlobals.UISession.StopProgress(); XtraMessageBox.Show(ex.Message); }

            treeListProducts.DataSource = MainObject.ProductionPlanDetails;
            
            treeListProducts.EndUpdate();

            UIGlobals.UISession.StopProgress();
        }

        public void BtnExpandTree_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Expands every node of the product tree; the collapse button is its counterpart.
            treeListProducts.ExpandAll();
        }

        #endregion

        #region Planowane przyciski do naprawy

        public override void ConfigureMenu()
        {
            // The main plan menu is built on the document's bar manager using the form's Name, and
            // the extended plan menu on both the demand bar and the structure bar.
            NewPlanMenu.MenuPlanInitialize(BarManagerDoc, Name);
            ExtPlanMenu.MenuExtPlanInitialize(barDemand);
            //zakladka struktura
            ExtPlanMenu.MenuExtPlanInitialize(barProductStructure);
        }

        //przycisk dodawania artykulu w planw
        public void BtnAddDemand_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Adding needs a plan type. After the item choice, focus goes to the demand grid's
            // "Receipt!Key" column.
            if (MainObject.PlanType == null)
            {
                XtraMessageBox.Show("Nieokreślony typ planu.", "Stop", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            //Oddaj focus i wybierz
            ChoiceItem();
            gvDemand.Focus();
            gvDemand.FocusedColumn = gvDemand.Columns["Receipt!Key"];
        }

        public void RepositoryItemButtonEditDemandCode_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Only the Glyph button adds the code, in the same way as Enter in the key handler.
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)
            {
                if (((TextEdit)sender).EditValue != null)
                {
                    AddDemand(((TextEdit)sender).EditValue.ToString());
                    ((TextEdit)sender).EditValue = "";
                }
            }
        }

        public void BtnRemoveDemand_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The recalculation warning appears only when the plan already has detail lines; with
            // none, removal proceeds without asking.
            if (MainObject.ProductionPlanDetails.Count > 0)
                if (XtraMessageBox.Show($"Usunięcie pozycji spowoduje ponowne przeliczenie planu.{Environment.NewLine}Czy chcesz kontynuować?",
                                      "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                { return; }

            var selectedRows = gvDemand.GetSelectedRows();

            foreach (var rows in selectedRows)
            {
                // Each selected row handle is mapped to its data-source index before the matching
                // demand is deleted from the unit of work.
                uow.Delete(MainObject.ProductionPlanDemands[gvDemand.GetDataSourceRowIndex(rows)]);
            }

            //Przełoić wszystkie LP!
            for (int i = 0; i < gvDemand.RowCount; i++)
            {
                // LP follows the grid's current row order, so row i gets i + 1. For example, three
                // visible rows get 1, 2 and 3.
                ProductionPlanDemand line = MainObject.ProductionPlanDemands[gvDemand.GetDataSourceRowIndex(i)];
                line.LP = i + 1;
            }

            // The plan is marked dirty and its structure and schedule as not calculated, so the
            // scheduler button asks for recalculation again.
            MainObject.IsDirty = true;
            //Skasowales element więc musisz wszystko przeliczyc od nowa
            MainObject.IsStructureCalculated = false;
            MainObject.IsScheduled = false;

        }

        public void AddDemand(String itemcode)
        {
            try
            {
                // The item is looked up by code within the unit of work. A null result adds
                // nothing and shows no message.
                var itemToAdd = Inventory.GetItemByCode(uow, itemcode.ToString());

                if (itemToAdd != null)
                {
                    // A found item is added to the plan with quantity 1.
                    MainObject.AddProduct(itemToAdd, 1);
                }
              }
              catch (WrongItemCodeException ex) { XtraMessageBox.Show(ex.Message); }
              catch (ValidationError ex) { XtraMessageBox.Show(ex.Message); }

              // Whether the add succeeded, failed with a handled error or found nothing, focus
              // returns to the grid's code column so the next code can be entered.
              gvDemand.Focus();
            gvDemand.FocusedColumn = gvDemand.Columns["Receipt!Key"];



        }

        #endregion Planowane przyciski do naprawy



    }
}
