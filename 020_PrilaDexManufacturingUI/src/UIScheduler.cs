/*
 * Shows a production schedule in an editable Gantt chart: either the master schedule, when no plan
 * object is given, or the schedule of one production plan. The constructor resolves the script
 * provider, wires the chart's events and the ribbon handlers, and picks the menu-state handler by
 * whether a plan is present. The save, undo, refresh and clear handlers move data between the
 * chart and MainObject with PutGanttDataToMainObject and LoadGanttData. In plan mode they also
 * commit or drop the plan's XPO session. Two flags, read-only mode and unsaved chart changes,
 * drive the ribbon button state through the menu update helpers. BeforeLoad decides whether the
 * master schedule opens read-only, and the layout overrides keep the second Gantt view's layout in
 * XML files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Xpo;
using KS.Gantt;
using KS.Gantt.Solver;
using Prism.Unity;
using Unity;
using PrilaDex.Manufacturing.UI.Schedule;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.Menu.Plan;

namespace PrilaDex.Manufacturing.UI
{
	public partial class UIScheduler : UIBaseRibbonDoc
	{
		private ProductionSysPlanningSettings scheduleSettings;

		/// <summary>
		/// Looked up in BeforeLoad only in master schedule mode and only when the form is not
		/// read-only; anything other than ControlRights.Allow makes the schedule read-only.
		/// </summary>
		private ControlRights MasterScheduleEditRight;

		private bool bReadOnlyMode = false;
		/// <summary>
		/// The setter refreshes the ribbon only on a real change: the master schedule menu when
		/// there is no plan, otherwise the plan menu, whose save state is on only when the form is
		/// editable and the chart has changes.
		/// </summary>
		private bool ReadOnlyMode
		{
			get
			{
				return bReadOnlyMode;
			}
			set
			{
				if(bReadOnlyMode != value)
				{
					bReadOnlyMode = value;
					if(PlanObject == null)
						MasterScheduleUpdateMenu.MenuMasterScheduleUpdate(ref RibbonControlDoc, bReadOnlyMode);
					else
						PlanScheduleUpdateMenu.MenuPlanScheduleUpdate(ref RibbonControlDoc, bReadOnlyMode, !bReadOnlyMode && bChangesWasMadeOnGantt);
				}
			}
		}

		private bool bChangesWasMadeOnGantt = false;
		/// <summary>
		/// The setter does nothing while read-only, so the flag cannot change then. It refreshes
		/// the ribbon only in plan mode; master schedule menus are not touched here.
		/// </summary>
		private bool ChangesWasMadeOnGantt
		{
			get
			{
				return bChangesWasMadeOnGantt;
			}
			set
			{
				if(!bReadOnlyMode && (bChangesWasMadeOnGantt != value))
				{
					bChangesWasMadeOnGantt = value;

					if(PlanObject != null)
						PlanScheduleUpdateMenu.MenuPlanScheduleUpdate(ref RibbonControlDoc, bReadOnlyMode, !bReadOnlyMode && bChangesWasMadeOnGantt);
				}
			}
		}
		
		private IScheduleScript _script = null;
		/// <summary>
		/// Setting a script links it back to MainObject through its Schedule property. It is then
		/// attached to MainObject even when null, which clears any previous script there, so
		/// MainObject must already exist.
		/// </summary>
		public IScheduleScript Script
		{
			get
			{
				return _script;
			}
			set
			{
				_script = value;
								
				if(_script != null)
				{
					// Sync object to script
					_script.Schedule = MainObject;
				}

            	// Attach to current main object
				MainObject.Script = _script;
			}
		}

		/// <summary>
		/// Resolved from the session's dependency container in the constructor, before any designer
		/// controls are created.
		/// </summary>
		private ScriptProvider<IScheduleScript> _scriptProvider;

		/// <summary>
		/// Null means master schedule mode; this choice drives the menus, whether save commits and
		/// undo drops a session, and whether closing prompts.
		/// </summary>
		private ProductionPlan PlanObject = null;
		private frmPlanning PlanForm = null;
		
		private int DefaultCalendarId = 0; 

		private bool bProductionOrderLockExists = false;
		/// <summary>
		/// Evaluated by the field initializer when the form instance is created, before the
		/// constructor body runs, and read later in BeforeLoad.
		/// </summary>
		private bool bPlanScheduleLockExists = Globals.CheckLockExists("ProductionSchedule");

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// An alternate chart, shown in place of ucGantt1 by the btnViewPanel2 toggle; the layout
		/// overrides save and restore its layout.
		/// </summary>
		public PrilaDex.Manufacturing.UI.Schedule.dxGantt dxucGantt = new dxGantt();
		private ucGantt ucGantt1;

		/// <summary>
		/// The base form gets null, and the ribbon state handler is fixed once here by whether
		/// planObject is null. Editing happens only through ucGantt1's events wired below.
		/// </summary>
		public UIScheduler(string id, ProductionPlan planObject, frmPlanning planForm):base(null)
		{
			_scriptProvider = ((Prism.PrismBootstrapperBase)((PrilaDex.Manufacturing.Core.Application.SessionData)UIGlobals.UISession).ServiceContainer).Container.GetContainer().Resolve<ScriptProvider<IScheduleScript>>();

			InitializeComponent();

			// The alternate chart is never editable; every change goes through ucGantt1.
			this.dxucGantt.ganttControl1.OptionsBehavior.ReadOnly = true;

			this.ID = id;
			this.PlanObject = planObject;
			this.PlanForm = planForm;


			// Assign event handlers
			ucGantt1.gantt1.ItemDoubleClick		+= new Gantt.ItemDoubleClickEventHandler(Gantt1_ItemDoubleClick);
			ucGantt1.gantt1.ItemClick			+= new Gantt.ItemClickEventHandler(Gantt1_ItemClick);
			ucGantt1.gantt1.ItemsMoved			+= new System.EventHandler(this.Gantt1_ItemsMoved);
			ucGantt1.gantt1.BeforeAddItem2Group += new KS.Gantt.Gantt.BeforeAddItem2GroupEventHandler(Gantt1_BeforeAddItem2Group);
			ucGantt1.gantt1.BeforeMovingItems	+= new KS.Gantt.Gantt.BeforeMovingItemsEventHandler(Gantt1_BeforeMovingItemsEvent);
			ucGantt1.gantt1.BeforeRemoveItemFromGroup	+= new KS.Gantt.Gantt.BeforeRemoveItemFromGroupEventHandler(this.Gantt1_BeforeRemoveItemFromGroup);
			ucGantt1.gantt1.MinMaxDateChanged	+= new System.EventHandler(this.Gantt1_MinMaxDateChanged);

			if(planObject == null)
			{
				this.StateChangeForMenu += new StateChangeForMenuEventHandler(UIScheduler_StateChangeForMenuMaster);
			}
			else
			{
				this.StateChangeForMenu += new StateChangeForMenuEventHandler(UIScheduler_StateChangeForMenuPlan);
			}

			ucGantt1.gantt1.BeforeDrawItem += new KS.Gantt.Gantt.BeforeDrawItemEventHandler(Gantt1_BeforeDrawItem);

			this.FormClosing += new FormClosingEventHandler(UIScheduler_FormClosing);
			this.BeforeMenuButtonClick += new BeforeMenuButtonClickEventHandler(UIScheduler_BeforeMenuButtonClick);
			this.BeforeOtherMenuButtonClick += new BeforeOtherMenuButtonClickEventHandler(UIScheduler_BeforeOtherMenuButtonClick);
			this.OtherMenuButtonClick += new OtherMenuButtonClickEventHandler(UIScheduler_OtherMenuButtonClick);
		}

		/// <summary>
		/// Every removal of an item from its group is cancelled, so operations cannot be pulled out
		/// of their task.
		/// </summary>
		private void Gantt1_BeforeRemoveItemFromGroup(object sender, GanttItemTargetCancelEventArgs e)
		{
			//do not let se splitting of task operations
			e.Cancel = true;
		}

		/// <summary>
		/// Runs before the base form handles a ribbon button. Any exception is swallowed, and the
		/// cursor is reset to default in every case.
		/// </summary>
		private void UIScheduler_BeforeMenuButtonClick(int buttonID, ref bool cancel)
		{
			try
			{
				switch((PrilaDex.Manufacturing.Resources.ButtonID)buttonID)
				{
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnEdit):
						UIGlobals.UISession.Status("Edycja harmonogramu", true);
						
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnSave):
						case(PrilaDex.Manufacturing.Resources.ButtonID.btnSaveMasterSchedule):
						string sValidationMessage = "";
						// A task without resources blocks the save: only the validation message is
						// shown and nothing is written.
						if(!CheckIfEveryTaskHasResources(ucGantt1.gantt1.Tasks, out sValidationMessage))
						{
							System.Windows.Forms.MessageBox.Show(sValidationMessage);
						}
						else if((HasOverlappedResources(ucGantt1.gantt1) || HasUncompletelyAssignedResources(ucGantt1.gantt1)) && (System.Windows.Forms.MessageBox.Show("W obrębie zapisywanego harmonogramu występuje nadmierna alokacja stanowisk lub przypisanie stanowisk na niewystarczający czas.\n\nCzy zapisać harmonogram?", "Nadmierne lub niepełne alokacje", MessageBoxButtons.YesNo) != DialogResult.Yes))
						{
						// Reached when over-allocation or incomplete allocation was found and the
						// user answered anything but Yes; nothing is written and ForceEditMode is
						// called instead.
						ForceEditMode();
						}
						else
						{
						UIGlobals.UISession.Status("Trwa zapis harmonogramu...", true);
							// Chart data is copied into MainObject first. Only in plan mode is the
							// plan's session committed here; in master mode nothing else happens
							// in this handler.
							PutGanttDataToMainObject(ucGantt1.gantt1);
						if(PlanObject != null)
						{
							PlanObject.Session.CommitTransaction();
						}
						
						UIGlobals.UISession.Status("Harmonogram zapisany poprawnie", true);
						}
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnUndo):
						case(PrilaDex.Manufacturing.Resources.ButtonID.btnUndoMasterSchedule):
						// discard changes and re-load data
						if(PlanObject != null)
						{
							// Uncommitted plan changes are discarded. The flag is then reset and
							// the chart rebuilt from the objects, so the ribbon no longer offers a
							// save.
							PlanObject.Session.DropChanges();
						}

						ChangesWasMadeOnGantt = false;
						ucGantt1.gantt1.ClearData();
						LoadGanttData(ucGantt1.gantt1);

						UIGlobals.UISession.Status("", true);
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnResourcePlanning):
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnOrderPlanning):
						break;
				}
			}
			catch 
			{
			}

			// reset cursor
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Handles the ribbon buttons outside the standard set. Errors are swallowed, except in the
		/// optimize and clear branches, which show an error dialog.
		/// </summary>
		private void UIScheduler_BeforeOtherMenuButtonClick(int buttonID, ref bool cancel)
		{
			try
			{
				switch((PrilaDex.Manufacturing.Resources.ButtonID)buttonID)
				{
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnSearch):
						ucGantt1.gantt1.ShowSearchDialog();
						
						UIGlobals.UISession.Status("", true);
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnPrint):
						ucGantt1.gantt1.Printing.PrintPreview();
						
						UIGlobals.UISession.Status("", true);
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnDeassign):
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnOptimize2):
						try
						{
							// The optimizer needs at least two tasks and at least one machine in
							// the schedule's session; otherwise a message is shown and the switch
							// is left.
							if(ucGantt1.gantt1.Tasks.Count > 1)
							{
								var machines = new XPCollection<ProductionMachine>(((ProductionSchedule)MainObject).Session);
								if (machines == null || machines.Count < 1)
								{
									MessageBox.Show(this, "Optymalizowanie harmonogramu bez zdefiniowanych stanowisk nie jest możliwe!");
									break;
								}

								UIGlobals.UISession.Status("Trwa przeliczanie harmonogramu...", true);

								// set action attributes, backup
								ApplySolverSettings();

								// create solver instance
								SolverDialog form = new SolverDialog(ucGantt1.gantt1, true);
								// Any dialog result except Cancel counts as an accepted solution.
								if (form.ShowDialog(this) != DialogResult.Cancel)
								{
								// item size changed in KS.Gantt silently when solving, lots of troubles
								// no events fired so no other colorations executed
								Gantt1_ItemsMoved(ucGantt1.gantt1, EventArgs.Empty);

								// enable save
								ForceEditMode();
								}
								// The solver dialog is disposed whether or not its result was
								// accepted.
								form.Dispose();
								form = null;

								UIGlobals.UISession.Status("", true);
								ucGantt1.Refresh();
							}
							else
							{
								MessageBox.Show(this, "Optymalizowanie harmonogramu zawierającego jedną operację nie jest możliwe!");
							}
						}
						catch	(Exception ex)
						{
							UIErrorMessage form = new UIErrorMessage("Wystąpił błąd podczas uruchamiania optymalizatora.", ex.Message, "Błąd", MessageBoxIcon.Error);
							form.ShowDialog();
						}
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnRefresh):
						// Refresh rebuilds the chart from the objects without dropping session
						// changes, so unsaved object edits stay in it.
						ucGantt1.gantt1.ClearData();
						LoadGanttData(ucGantt1.gantt1);

						UIGlobals.UISession.Status("", true);
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnClear):
						try
						{
							if(DevExpress.XtraEditors.XtraMessageBox.Show("Czy jesteś pewien, że chcesz wyczyścić harmonogram?", "Pytanie", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Yes)
							{
								// Clears the plan's schedule only after a Yes. The chart is then
								// reloaded and ForceEditMode is called on the cleared result; any
								// exception goes to the error dialog.
								PlanObject.ClearSchedule();
								
								ucGantt1.gantt1.ClearData();
								LoadGanttData(ucGantt1.gantt1);

								ForceEditMode();
								UIGlobals.UISession.Status("", true);
							}
						}
						catch(Exception ex)
						{
							UIErrorMessage form = new UIErrorMessage("Wystąpił błąd podczas usuwania harmonogramu", ex.Message, "Błąd", MessageBoxIcon.Error);
							form.ShowDialog();
						}
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnViewType):
						// With Ctrl held, only the view mode is swapped and the selection is not
						// carried over.
						if((ModifierKeys & Keys.Control) == Keys.Control)
						{
							if(ucGantt1.gantt1.ViewMode == Gantt.ViewModes.TasksByResource)
								ucGantt1.gantt1.ViewMode = Gantt.ViewModes.ResourcesByTask;
							else
								ucGantt1.gantt1.ViewMode = Gantt.ViewModes.TasksByResource;
						}
						else
						{
							// Without Ctrl, the selected tasks are carried into the other view by
							// matching item keys.
							if(ucGantt1.gantt1.ViewMode == Gantt.ViewModes.TasksByResource)
							{
								//select what is selected
								if (ucGantt1.gantt1.SelectedItems.Count == 0 && ucGantt1.ganttDataGrid1.SelectedRowIndex >= 0 && ucGantt1.ganttDataGrid1.SelectedRowIndex <= ucGantt1.gantt1.MaxRowIndex)
								{
									var item = ucGantt1.gantt1.ItemByRowIndex(ucGantt1.ganttDataGrid1.SelectedRowIndex);
									if (item != null)
										ucGantt1.gantt1.SelectGanttItem(item);
								}

								var selected = new List<string>();
								foreach (GanttItem item in ucGantt1.gantt1.SelectedItems)
								{
									if (item.ItemType == GanttItemType.Task)
										selected.Add(item.Key);
								}

								ucGantt1.gantt1.ViewMode = Gantt.ViewModes.ResourcesByTask;

								ucGantt1.ganttDataGrid1.ResetSelection();
								ucGantt1.gantt1.SelectNone();

								// In the resource view a task can appear under several resources.
								// Every non-header bar with a selected key is selected, and the
								// last match becomes LastSelectedItem, which the grid and chart
								// then scroll to.
								foreach (GanttItem item in ucGantt1.gantt1.ResourceBars)
								{
									if (item.ItemType == GanttItemType.Task)
									{
										var task = item as TaskItem;
										if (task.IsResourceHeaderItem == false && selected.Contains(item.Key))
										{
											ucGantt1.gantt1.LastSelectedItem = task;
											ucGantt1.gantt1.SelectGanttItem(task);
										}
									}
								}
								if(ucGantt1.gantt1.LastSelectedItem != null)
								{
									ucGantt1.ganttDataGrid1.SelectedRowIndex = ucGantt1.gantt1.LastSelectedItem.RowIndex;
									ucGantt1.gantt1.EnsureItemVisible(ucGantt1.gantt1.LastSelectedItem);
								}
							}
							else
							{
								// The reverse direction removes duplicate keys, because one task
								// selected under two resources would otherwise be collected twice.
								if (ucGantt1.gantt1.SelectedResources.Count == 0 && ucGantt1.ganttDataGrid1.SelectedRowIndex >= 0 && ucGantt1.ganttDataGrid1.SelectedRowIndex <= ucGantt1.gantt1.MaxRowIndex)
								{
									var item = ucGantt1.gantt1.ItemByRowIndex(ucGantt1.ganttDataGrid1.SelectedRowIndex);
									if (item != null)
										ucGantt1.gantt1.SelectGanttItem(item);
								}

								var selected = new List<string>();
								foreach (GanttItem item in ucGantt1.gantt1.SelectedResources)
								{
									if (item.ItemType == GanttItemType.Task)
									{
										var task = item as TaskItem;
										if (task.IsResourceHeaderItem == false && !selected.Contains(item.Key))
											selected.Add(item.Key);
									}
								}

								ucGantt1.gantt1.ViewMode = Gantt.ViewModes.TasksByResource;

								ucGantt1.ganttDataGrid1.ResetSelection();
								ucGantt1.gantt1.SelectNone();

								foreach (GanttItem item in ucGantt1.gantt1.Tasks)
								{
									if (selected.Contains(item.Key))
									{
										ucGantt1.gantt1.LastSelectedItem = item;
										ucGantt1.gantt1.SelectGanttItem(item);
									}
								}
								if(ucGantt1.gantt1.LastSelectedItem != null)
								{
									ucGantt1.ganttDataGrid1.SelectedRowIndex = ucGantt1.gantt1.LastSelectedItem.RowIndex;
									ucGantt1.gantt1.EnsureItemVisible(ucGantt1.gantt1.LastSelectedItem);
								}
							}
						}
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnExportSchedulerData):
						MnuExportAsXML_Click();
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnImportSchedulerData):
						MnuImportFromXML_Click();
						break;
					case (PrilaDex.Manufacturing.Resources.ButtonID.btnShowScript):						
						ShowScriptingWindow();
						break;
					case (PrilaDex.Manufacturing.Resources.ButtonID.btnUndoAction):						
						ucGantt1.gantt1.Undo();
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnRedoAction):
						ucGantt1.gantt1.Redo();
						break;
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnViewPanel2):
						if(ucGantt1.Visible)
						{
							ucGantt1.Visible = false;
							dxucGantt.Visible = true;
						}
						else
						{
							ucGantt1.Visible = true;
							dxucGantt.Visible = false;
						}

						break;
					case (PrilaDex.Manufacturing.Resources.ButtonID.btnCollapseExpand):
						// collapseTasks becomes true as soon as one collapsed item is found, which
						// leads to ExpandAll; CollapseAll runs only when every checked item is
						// expanded. Example: with three tasks and one collapsed, ExpandAll runs.
						var collapseTasks = false;

						if (ucGantt1.gantt1.ViewMode == Gantt.ViewModes.TasksByResource)
						{
							// An empty view leaves the switch without collapsing or expanding
							// anything.
							if (ucGantt1.gantt1.Tasks.Count <= 0)
								break;

							foreach (TaskItem item in ucGantt1.gantt1.Tasks)
							{
								if (item.IsVisibleExpanded == false)
								{
									collapseTasks = true;
									break;
								}
							}
						}
						else
						{
							if (ucGantt1.gantt1.Resources.Count <= 0)
								break;

							// In the resource view only each resource's first child is checked,
							// and resources without children are skipped.
							foreach (ResourceItem item in ucGantt1.gantt1.Resources)
							{
								if (item.ChildItems.Count() > 0 && item.ChildItems[0].IsVisibleExpanded == false)
								{
									collapseTasks = true;
									break;
								}
							}
						}

						if (collapseTasks == false)
						{
							ucGantt1.gantt1.CollapseAll();
						}
						else
						{
							ucGantt1.gantt1.ExpandAll();
						}

						break;

				}
			}
			catch 
			{
			}

			// reset cursor
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Runs an external action stored in the clicked ribbon item's Tag. Exceptions are
		/// swallowed.
		/// </summary>
		private void UIScheduler_OtherMenuButtonClick(int buttonID, object e)
		{
			try
			{
				switch((PrilaDex.Manufacturing.Resources.ButtonID)buttonID)
				{
					case(PrilaDex.Manufacturing.Resources.ButtonID.btnRunScript):
						// The action is invoked on a new instance of its ApiType, made through the
						// first constructor with no arguments, together with a context built from
						// objs and Globals.BISession.
						if(((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag != null && ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag is PrilaDex.Manufacturing.Api.Action)
						{
							//external action
							var objs = new System.Collections.ArrayList();
							objs.Add(UIGlobals.UISession);
							objs.Add(this);
							objs.Add(MainObject);

							if (ucGantt1.gantt1.ViewMode == Gantt.ViewModes.TasksByResource)
							{
								if (ucGantt1.gantt1.SelectedItems.Count == 0 && ucGantt1.ganttDataGrid1.SelectedRowIndex >= 0 && ucGantt1.ganttDataGrid1.SelectedRowIndex <= ucGantt1.gantt1.MaxRowIndex)
								{
									var item = ucGantt1.gantt1.ItemByRowIndex(ucGantt1.ganttDataGrid1.SelectedRowIndex);
									if (item != null)
									{
										objs.Add(item);
									}
								}
							}
							else
							{
								if (ucGantt1.gantt1.SelectedResources.Count == 0 && ucGantt1.ganttDataGrid1.SelectedRowIndex >= 0 && ucGantt1.ganttDataGrid1.SelectedRowIndex <= ucGantt1.gantt1.MaxRowIndex)
								{
									var item = ucGantt1.gantt1.ItemByRowIndex(ucGantt1.ganttDataGrid1.SelectedRowIndex);
									if (item != null)
									{
										objs.Add(item);
									}
								}
							}

							// Invoke
							((PrilaDex.Manufacturing.Api.Action)((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag).Invoke(((PrilaDex.Manufacturing.Api.Action)((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag).ApiType.GetConstructors()[0].Invoke(new Object[]{}), new PrilaDex.Manufacturing.Api.ApiContext(objs, Globals.BISession));
						}
						break;
				}
			}
			catch {}
		}

		/// <summary>
		/// After a restore, the shared dxGantt.xml file in the layouts root is deleted.
		/// AfterLoadLayout reads this file for a null layout name, so later loads find nothing
		/// there.
		/// </summary>
		public override void AfterRestoreLayout(string layoutName)
		{
			// Delete old layout, no need to keep it
			if(System.IO.File.Exists(Module.Defs.ViewLayoutsDirectoryPathPZF+"\\"+"dxGantt.xml"))
			{
				System.IO.File.Delete(Module.Defs.ViewLayoutsDirectoryPathPZF+"\\"+"dxGantt.xml");
			}
		}
		
		/// <summary>
		/// The file is looked up as ListID subfolder plus layoutName, an underscore and the chart's
		/// Name. Example: layout "A" with Name "dxGantt" gives "A_dxGantt.xml". A null name gives
		/// "_dxGantt.xml".
		/// </summary>
		public override void AfterDeleteLayout(string layoutName = null)
		{
			string path = Module.Defs.ViewLayoutsDirectoryPathPZF+"\\"+ListID;

			if(System.IO.File.Exists(path+"\\"+layoutName+"_"+dxucGantt.Name+".xml"))
			{
				System.IO.File.Delete(path+"\\"+layoutName+"_"+dxucGantt.Name+".xml");
			}
		}

		/// <summary>
		/// Writes the alternate chart's layout to the same per-layout path that AfterDeleteLayout
		/// and AfterLoadLayout use.
		/// </summary>
		public override void AfterSaveLayout(string layoutName)
		{
			string path = Module.Defs.ViewLayoutsDirectoryPathPZF+"\\"+ListID;

			dxucGantt.ganttControl1.SaveLayoutToXml(path+"\\"+layoutName+"_"+dxucGantt.Name+".xml", opts);
		}

		/// <summary>
		/// Uses the same path scheme as AfterSaveLayout, so a default layout is stored like any
		/// named one.
		/// </summary>
		public override void AfterSaveDefaultLayout(string layoutName)
		{
			string path = Module.Defs.ViewLayoutsDirectoryPathPZF+"\\"+ListID;

			dxucGantt.ganttControl1.SaveLayoutToXml(path+"\\"+layoutName+"_"+dxucGantt.Name+".xml", opts);
		}

		/// <summary>
		/// A null name reads the shared file in the layouts root; a named layout reads its own file
		/// in the ListID subfolder. A missing file leaves the current layout unchanged.
		/// </summary>
		public override void AfterLoadLayout(string layoutName)
		{
			if(layoutName == null)
			{
				if(System.IO.File.Exists(Module.Defs.ViewLayoutsDirectoryPathPZF+"\\"+"dxGantt.xml"))
				{
					this.dxucGantt.ganttControl1.RestoreLayoutFromXml(Module.Defs.ViewLayoutsDirectoryPathPZF+"\\"+"dxGantt.xml", opts);
				}
			}
			else
			{
				string path = Module.Defs.ViewLayoutsDirectoryPathPZF+"\\"+ListID;

				if(System.IO.File.Exists(path+"\\"+layoutName+"_"+dxucGantt.Name+".xml"))
				{
					this.dxucGantt.ganttControl1.RestoreLayoutFromXml(path+"\\"+layoutName+"_"+dxucGantt.Name+".xml", opts);
				}
			}
		}


		/// <summary>
		/// Only plan mode with unsaved chart changes asks before closing. No cancels the close. Yes
		/// drops the session's changes and reloads, so the edits do not stay in the plan's session.
		/// Master mode closes without asking.
		/// </summary>
		private void UIScheduler_FormClosing(object sender, FormClosingEventArgs e)
		{
			if((PlanObject != null) && bChangesWasMadeOnGantt)
			{
				if(DevExpress.XtraEditors.XtraMessageBox.Show("Zamknięcie harmonogramu spowoduje utratę nie zaakceptowanych zmian.\nCzy kontynuować zamykanie okna?", "Pytanie", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.No)
				{
					e.Cancel = true;
				}
				else
				{
					// discard changes and re-load data
					if(PlanObject != null)
					{
						PlanObject.Session.DropChanges();
					}
			
					ChangesWasMadeOnGantt = false;
					ucGantt1.gantt1.ClearData();
					LoadGanttData(ucGantt1.gantt1);
				}
			}
		}

		#region Provider methods

		/// <summary>
		/// Applies only to the master schedule; plan mode leaves read-only mode unchanged here.
		/// </summary>
		public override void BeforeLoad()
		{
			if(PlanObject == null)
			{
				if(!FormReadOnly)
					MasterScheduleEditRight = SystemService.GetRight(RightObjectType.Form, this.Name, "FormEditMasterSchedule");

				// The production order lock is checked again on every load, while the schedule
				// lock was read when the form was created.
				bProductionOrderLockExists = Globals.CheckLockExists("ProductionOrder");

				// if Master Schedule is pure locked - don't edit it
				if((FormReadOnly == true || MasterScheduleEditRight != ControlRights.Allow || bProductionOrderLockExists == true) || bPlanScheduleLockExists == true)
				{
					// Any one of a read-only form, a missing edit right or either lock is enough.
					// Setting the property also refreshes the ribbon before the warning is shown.
					ReadOnlyMode= true;
					DevExpress.XtraEditors.XtraMessageBox.Show("Harmonogram główny jest zablokowany do edycji.\nNie będzie można edytować harmonogramu.", "Uwaga", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				}
			}
		}
		#endregion
	}
}
