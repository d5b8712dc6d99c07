namespace PrilaDex.Manufacturing.UI
{
    using Manufacture = PrilaDex.Manufacturing.Core.Services.Manufacture;
    using System;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using PrilaDex.Manufacturing.Core.Business;
    public partial class frmPlanning : UITemplates.UIBaseDoc
    {
        public void UnBindHeader()
        {
            System.Windows.Forms.Binding lciIDa = cmbTypeID.DataBindings["EditValue"];
            cmbTypeID.DataBindings.Remove(lciIDa);

            System.Windows.Forms.Binding lciIDb = this.txtDescription.DataBindings["EditValue"];
            this.txtDescription.DataBindings.Remove(lciIDb);

            System.Windows.Forms.Binding lciIDc = this.dtStartDate.DataBindings["EditValue"];
            this.dtStartDate.DataBindings.Remove(lciIDc);

            System.Windows.Forms.Binding lciIDd = this.dtEndDate.DataBindings["EditValue"];
            this.dtEndDate.DataBindings.Remove(lciIDd);

            System.Windows.Forms.Binding lciID = this.txtFullNumber.DataBindings["EditValue"];
            this.txtFullNumber.DataBindings.Remove(lciID);

            System.Windows.Forms.Binding lciIDf = this.dtCreateDate.DataBindings["EditValue"];
            this.dtCreateDate.DataBindings.Remove(lciIDf);

            System.Windows.Forms.Binding lciIDg = this.cmbStatus.DataBindings["EditValue"];
            this.cmbStatus.DataBindings.Remove(lciIDg);

            System.Windows.Forms.Binding lciIDh = this.cmbPlanCalendar.DataBindings["EditValue"];
            this.cmbPlanCalendar.DataBindings.Remove(lciIDh);

            System.Windows.Forms.Binding lciIDi = this.dtValidTo.DataBindings["EditValue"];
            this.dtValidTo.DataBindings.Remove(lciIDi);
        }

        public void BindHeader()
        {
            BindControl(cmbTypeID, "PlanType!Key");

            cmbTypeID.Properties.DataSource = Core.Services.Manufacture.GetProductionPlanTypes(Core.Globals.BISession.UserInfo.CurrentUserData.IsAdmin ? null : new DevExpress.Data.Filtering.GroupOperator(DevExpress.Data.Filtering.GroupOperatorType.Or, new DevExpress.Data.Filtering.NullOperator("Department"), new DevExpress.Data.Filtering.InOperator("Department.ID", Core.Globals.BISession.UserInfo.CurrentUserData.DepartmentIDList)));
            cmbTypeID.Properties.DisplayMember = "Description";
            cmbTypeID.Properties.ValueMember = "ID";
            cmbTypeID.Properties.Columns.Clear();
            cmbTypeID.Properties.Columns.Add(new LookUpColumnInfo() { FieldName = "Code", Caption = Resources.Labels.Code, Width = 200 });
            cmbTypeID.Properties.Columns.Add(new LookUpColumnInfo() { FieldName = "Description", Caption = Resources.Labels.Description, Width = 200 });

            BindControl(txtDescription, "Description");

            BindControl(dtStartDate, "StartDate");

            BindControl(dtEndDate, "EndDate");

            var user = UIGlobals.UISession as Core.Application.SessionData;

            if (user.Parameters.ScheduleSettings.EnableSchedule)
            {
                dtEndDate.Properties.ReadOnly = true;
            }

            BindControl(dtValidTo, "ValidTo");

            BindControl(txtFullNumber, "DocNumber", Core.Enums.ControlState.Read_Only);

            BindControl(dtCreateDate, "CreateDate", Core.Enums.ControlState.Read_Only);

            BindControl(cmbStatus, "Status", Core.Enums.ControlState.Read_Only);
            cmbStatus.Properties.DataSource = Core.Enums.EnumHelper.ToList(typeof(Core.Enums.PlanningStatus));
            cmbStatus.Properties.ValueMember = Resources.Labels.Key;
            cmbStatus.Properties.DisplayMember = Resources.Labels.Value;
            cmbStatus.Properties.Columns.Clear();
            cmbStatus.Properties.Columns.Add(new LookUpColumnInfo() { FieldName = Resources.Labels.Value, Caption = string.Empty, Width = 200 });

            BindControl(cmbPlanCalendar, "DefaultCalendar!");
            cmbPlanCalendar.Properties.DataSource = new DevExpress.Xpo.XPCollection<Core.Business.ProductionCalendarTypes>(uow);
            cmbPlanCalendar.Properties.ValueMember = Resources.Methods.This;
            cmbPlanCalendar.Properties.DisplayMember = Resources.Labels.Name;

            if (!string.IsNullOrEmpty(MainObject.DocNumber))
            {
                cmbTypeID.Properties.ReadOnly = true;
            }

        }

        public void BindDemand()
        {
            Application.CommonFunctions.ConfigureGrid(grdDemand, false, false, true, false, true);

            gvDemand.Columns.Clear();
            gvDemand.ClearSorting();

            var column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.LP), Resources.Labels.LP, Enums.UIColumnPresentationType.Int, isReadOnly: true, hasFormat: false);
            column.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            column.SortIndex = 0;
            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.Item) + "." + nameof(ProductionInventoryItem.ItemCode), Resources.Labels.Code);
            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.Item) + "." + nameof(ProductionInventoryItem.ItemName), Resources.Labels.Name, Enums.UIColumnPresentationType.String, true, width: 90);
            column.Visible = false;
            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.SalesOrderNumber), Resources.Labels.SalesOrderNumber, Enums.UIColumnPresentationType.String, true, width: 80);
            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.Receipt) + "!Key", Resources.Labels.RoutingListHeader, Enums.UIColumnPresentationType.GridLookup);

            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.Receipt) + "." + nameof(ProductionReceipt.LotSize), Resources.Labels.LotSize, Enums.UIColumnPresentationType.Numeric, width: 90);
            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.Receipt) + "." + nameof(ProductionReceipt.Charge), Resources.Labels.Charge, Enums.UIColumnPresentationType.Numeric, width: 90);
            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.QTYRequired), Resources.Labels.Quantity, Enums.UIColumnPresentationType.Numeric, hasFormat: false);

            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.DueDate), Resources.Labels.Date, Enums.UIColumnPresentationType.DateTime, hasFormat: false);
            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.Priority), Resources.Labels.Priority, Enums.UIColumnPresentationType.Enum, dataSource: Core.Enums.EnumHelper.ToList(typeof(Core.Enums.PlanningPriority)), memberKeyName: Resources.Labels.Key, memberValueName: Resources.Labels.Value);
            ((RepositoryItemLookUpEdit)column.ColumnEdit).Columns.Clear();
            ((RepositoryItemLookUpEdit)column.ColumnEdit).Columns.Add(new LookUpColumnInfo() { FieldName = Resources.Labels.Value, Caption = string.Empty, Width = 100 });

            var session = (Core.Application.SessionData)UIGlobals.UISession;
            if (session.Parameters.ScheduleSettings.EnableCustomAttrbiuteGrouping)
            {
                if (session.Parameters.ScheduleSettings.CustomAttributeKind != null)
                {
                    switch (session.Parameters.ScheduleSettings.CustomAttributeKind)
                    {
                        case Core.Enums.SchedulegroupingCustomAttribute.FirstString:
                            try
                            {
                                column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.AdditionalAttributeValue), UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR1).ToString(), Enums.UIColumnPresentationType.String);
                            }
                            catch { }
                            break;

                        case Core.Enums.SchedulegroupingCustomAttribute.SecondString:
                            try
                            {
                                column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.AdditionalAttributeValue), UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDSTR2).ToString(), Enums.UIColumnPresentationType.String);
                            }
                            catch { }
                            break;

                        case Core.Enums.SchedulegroupingCustomAttribute.FirstList:
                            try
                            {
                                column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.AdditionalAttributeValue), UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB1).ToString(), Enums.UIColumnPresentationType.Enum, width: 100);
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).DataSource = Core.Services.Manufacture.GetAdditionalAttributes_1(uow);
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).ValueMember = Resources.Labels.Value;
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).DisplayMember = Resources.Labels.Value;
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).Columns.Clear();
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).Columns.Add(new LookUpColumnInfo() { FieldName = Resources.Labels.Value, Caption = string.Empty, Width = 300 });
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).Buttons.Add(new EditorButton(ButtonPredefines.Combo));
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).ButtonClick += LookupEditButtonClick;
                            }
                            catch { }
                            break;

                        case Core.Enums.SchedulegroupingCustomAttribute.SecondList:
                            try
                            {
                                column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.AdditionalAttributeValue), UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB2).ToString(), Enums.UIColumnPresentationType.Enum, width: 100);
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).DataSource = Core.Services.Manufacture.GetAdditionalAttributes_2(uow);
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).ValueMember = Resources.Labels.Value;
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).DisplayMember = Resources.Labels.Value;
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).Columns.Clear();
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).Columns.Add(new LookUpColumnInfo() { FieldName = Resources.Labels.Value, Caption = string.Empty, Width = 300 });
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).Buttons.Add(new EditorButton(ButtonPredefines.Combo));
                                ((RepositoryItemLookUpEdit)column.ColumnEdit).ButtonClick += LookupEditButtonClick;
                            }
                            catch { }
                            break;
                    }
                }
            }

            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.Comment), Resources.Labels.Comment, Enums.UIColumnPresentationType.String, width: 100);
            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.OrderDate), Resources.Labels.OrderDate2, Enums.UIColumnPresentationType.DateTime);
            var sites = Core.Services.Inventory.GetInventorySites(null);
            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.Site) + "!Key", Resources.Labels.SiteCode, Enums.UIColumnPresentationType.Enum, dataSource: sites, memberKeyName: Resources.Labels.ID, memberValueName: "SiteCode");
            column.Name = nameof(ProductionPlanDemand.Site) + ".Code";
            if (column.ColumnEdit is RepositoryItemLookUpEdit lookup)
            {
                lookup.PopulateColumns();
                lookup.Columns[nameof(ProductionSites.ID)].Visible = false;
            }
            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.Site) + "!Key", Resources.Labels.SiteDescription, Enums.UIColumnPresentationType.Enum, dataSource: sites, memberKeyName: Resources.Labels.ID, memberValueName: Resources.Labels.Description);
            column.VisibleIndex = -1;
            column.Name = nameof(ProductionPlanDemand.Site) + ".Description";
            if (column.ColumnEdit is RepositoryItemLookUpEdit lookup1)
            {
                lookup1.PopulateColumns();
                lookup1.Columns[nameof(ProductionSites.ID)].Visible = false;
            }

            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.DemandType), Resources.Labels.DemandType, Enums.UIColumnPresentationType.Enum, dataSource: Core.Enums.EnumHelper.ToList(typeof(Core.Enums.PlanningDemandType)), memberKeyName: Resources.Labels.Key, memberValueName: Resources.Labels.Value, width: 90, isReadOnly: true);
            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), nameof(ProductionPlanDemand.PlanDetail) + "." + nameof(ProductionPlanDetail.LP), Resources.Labels.LPDetail, Enums.UIColumnPresentationType.String, isReadOnly: true, width: 60);
            column = AddColumn(ref gvDemand, typeof(ProductionPlanDemand), "SystemComments", Resources.Labels.SystemComments, Enums.UIColumnPresentationType.String, isReadOnly: true, width: 60);
            column.Visible = false;

            try
            {
                if (Core.Services.Licence.IsWindowControlsRegistered && Common.Services.Permissions.VeryfyPermissions.CheckPermissions(Modules.Forte.Manufacturing.Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    foreach (var apiAttribute in Api.ApiCollection.GetApi(typeof(ProductionPlanDemand)))
                    {
                        foreach (var apiAction in apiAttribute.GetActions())
                        {
                            if (apiAction.IsDisableOrHidden)
                            {
                                continue;
                            }
                            if (apiAction.Target.HasFlag(Api.ApiActionTarget.GridRow))
                            {
                                gvDemand.PopupMenuShowing += GvDemand_PopupMenuShowing;
                                this.gvDemandPopupmenu = new DevExpress.XtraBars.PopupMenu(BarManagerDoc);
                                apiAction.LookUpType = typeof(ProductionPlanDemand);
                                Navigation.BarMenuManager.ContextMenuItemCreate(this.gvDemandPopupmenu, apiAction.Name, Resources.ButtonID.ManageWindowController, true, false, false, null, false, apiAction);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }

            this.grdDemand.DataSource = MainObject.ProductionPlanDemands;
            this.gvDemand.OptionsNavigation.AutoFocusNewRow = true;
        }
    }
}
