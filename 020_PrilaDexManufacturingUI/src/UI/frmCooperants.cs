/*
 * Builds and confirms a cooperation document for one operation of a production order. The
 * constructor re-reads the operation and order through this form's `uow` and creates a
 * `ProductionCooperantInventory` header; the editor handlers keep that header in step with the
 * contractor-info tab. `DoLoadObject` fills `contractors` and `cooperantSelectedProducts`.
 * `SetBindings` and `BindGrids` attach those lists to the lookup and grids. On the `Konfirmuj`
 * button the checked products are validated, and `GenerateReport` renders the printout, which is
 * stored as a PDF attachment of the operation in the 'Kooperacja' attachment group. The header is
 * then committed and one position row is inserted per checked product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using DevExpress.XtraReports.UI;
using PrilaDex.Manufacturing.UI.Application;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Manufacture.UI;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Models;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.UI.Menu.Cooperant;

namespace PrilaDex.Manufacturing.UI.UI
{
    public partial class frmCooperants : UIBaseRibbonDoc
    {
        /// <summary>
        /// Production order passed in by the caller; its operations and BOM lines feed both grids,
        /// and `Save` is called on it when the document is confirmed.
        /// </summary>
        public ProductionOrder order;
        /// <summary>
        /// The operation re-read through this form's `uow`, so that added attachments and the
        /// `CooperantState` change are tracked by the same unit of work that later commits them.
        /// </summary>
        public ProductionOrderOperation selectedOperation;
        /// <summary>
        /// Inventory header built in the constructor; the editor handlers write `Cooperant`, the
        /// dates and `Note` into it, and after the commit its `Id` becomes the foreign key of every
        /// position row.
        /// </summary>
        public ProductionCooperantInventory cooperantSelectedInventory;
        /// <summary>
        /// Contractors allowed for the selected operation, filled in `DoLoadObject` and used as the
        /// lookup's data source; when it holds exactly one entry, `AfterEndLoad` preselects it.
        /// </summary>
        public List<HmContractors> contractors = new List<HmContractors>();
        /// <summary>
        /// One entry per BOM line of the order, bound to the products grid; `IsSelected` follows
        /// the row check box and `Qty` and `Description` are user-editable.
        /// </summary>
        public List<CooperantSelectedProducts> cooperantSelectedProducts = new List<CooperantSelectedProducts>();
        /// <summary>
        /// Report built by `GenerateReport`; the confirm path exports it to PDF and the preview
        /// button shows it.
        /// </summary>
        public XtraReport newReport;

        #region Method
        /// <summary>
        /// The passed operation's `ID` must exist in the database, because the lines below read
        /// `selectedOperation.Operation` without a null check.
        /// </summary>
        public frmCooperants(ProductionOrder _productionOrder, ProductionOrderOperation _productionOrderOperation) : base("MANUFACTURE_COOPERANTS")
        {
            InitializeComponent();
            this.StartPosition = FormStartPosition.CenterParent;
            this.order = _productionOrder;
            this.selectedOperation = uow.Query<ProductionOrderOperation>().FirstOrDefault(x => x.ID == _productionOrderOperation.ID);
            // Gives each order/operation pair its own form ID; for example, order 12 and operation
            // 34 give "12_34_cooperatn".
            this.ID = _productionOrder.ID + "_" + _productionOrderOperation.ID + "_cooperatn";
            this.cooperantSelectedInventory = new ProductionCooperantInventory(uow);
            // The order is re-queried in `uow` so the header references an object of the same
            // session rather than the caller's instance.
            this.cooperantSelectedInventory.Order = uow.Query<ProductionOrder>().FirstOrDefault(x => x.ID == order.ID);
            this.cooperantSelectedInventory.Operation = this.selectedOperation.Operation;
            AddGridView(gvCooperantOperations);
            AddGridView(gvCooperantProducts);

            OtherMenuButtonClick += FrmItemCard_OtherMenuButtonClick;

            // These handlers copy every editor change straight into `cooperantSelectedInventory`,
            // so the header is already complete when the document is confirmed.
            btnEditContactorCode.EditValueChanged += BtnEditContactorCode_EditValueChanged;
            dateCreateContractor.EditValueChanged += DateCreateContractor_EditValueChanged;
            datePickUpContractor.EditValueChanged += DatePickUpContractor_EditValueChanged;
            memoEditContactorNote.EditValueChanged += MemoEditContactorNote_EditValueChanged;
            BeforeMenuButtonClick += FrmCooperants_BeforeMenuButtonClick;
        }
        #endregion


        #region EventHandler
        public void BtnEditContactorCode_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // An empty selection is turned into key 0; the cast requires `EditValue` to be an
                // int or null, which matches the lookup's `Id` value member.
                this.cooperantSelectedInventory.Cooperant = (HmContractors)uow.GetObjectByKey(typeof(HmContractors), (int?)btnEditContactorCode.EditValue ?? 0);
                // The null-conditional reads clear the name and NIP fields when no contractor is
                // resolved.
                txtEditContactorName.EditValue = this.cooperantSelectedInventory.Cooperant?.Name;
                txtEditContactorNIP.EditValue = this.cooperantSelectedInventory.Cooperant?.Nip;
            }
            catch (Exception ex)
            {
                UIErrorMessage message = new UIErrorMessage("Błąd podczas obsługi wyboru kooperanta.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                message.ShowDialog();
            }
        }

        public void DateCreateContractor_EditValueChanged(object sender, EventArgs e)
        {
            // A cleared date editor falls back to the current time, so the header always carries a
            // creation date.
            this.cooperantSelectedInventory.DateCreate = (DateTime?)dateCreateContractor.EditValue ?? DateTime.Now;
        }

        public void DatePickUpContractor_EditValueChanged(object sender, EventArgs e)
        {
            // The same fallback applies to the receipt date.
            this.cooperantSelectedInventory.DateReceipt = (DateTime?)datePickUpContractor.EditValue ?? DateTime.Now;
        }

        public void MemoEditContactorNote_EditValueChanged(object sender, EventArgs e)
        {
            // Clearing the memo stores null; `GenerateReport` later turns a null note into an
            // empty string for the printout.
            this.cooperantSelectedInventory.Note = (string)memoEditContactorNote.EditValue?.ToString();
        }
        #endregion

        #region Buttons
        /// <summary>
        /// Runs before the base handling of a ribbon button; setting `cancel` to true on a
        /// validation failure stops that handling. Only `Konfirmuj` is handled here.
        /// </summary>
        public void FrmCooperants_BeforeMenuButtonClick(int buttonID, ref bool cancel)
        {
            try
            {
                switch ((ButtonID)buttonID)
                {
                    case ButtonID.Konfirmuj:
                        {
                            // Only products whose check box is ticked take part in the document.
                            List<CooperantSelectedProducts> listProducts = cooperantSelectedProducts.Where(x => x.IsSelected).ToList();

                            if (listProducts.Count() <= 0)
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show("Żaden materiał nie została wybrany. Proszę wskazać produkty i wypełnić wartości <Ilość>.",
                                    "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                cancel = true;
                                return;
                            }


                            string validText = "";
                            foreach (CooperantSelectedProducts item in listProducts)
                            {
                                // Quantities are compared after rounding to 4 decimals, matching
                                // the n4 grid mask: 0.00003 rounds to 0 and is rejected, while
                                // 0.0002 is accepted. Only a zero is rejected here; negative
                                // values pass this check.
                                if (Math.Round(item.Qty, 4) == 0)
                                {
                                    // Every faulty row is collected, so the user sees all bad
                                    // products in one message.
                                    validText = validText + "Błędna ilość dla produktu: " + item.ItemCode + " - " + item.ItemName + "\n";
                                    continue;
                                }
                            }
                            if (!string.IsNullOrEmpty(validText))
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show(string.Format("Wprowadź ilości dla wybranych produktów {0}", validText), "",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                cancel = true;
                                return;
                            }

                            ProductionOrderOperationAttachments obj = new ProductionOrderOperationAttachments(uow);
                            // The operation is re-read from `uow` so the attachment points to the
                            // tracked instance.
                            obj.OrderOperationID = uow.Query<ProductionOrderOperation>().FirstOrDefault(x => x.ID == selectedOperation.ID);
                            // For example, `DocNumber` "ZP/1" and `OperationSequence` 3 give
                            // "Kooperant_ZP/1_3".
                            obj.Description = string.Format("Kooperant_{0}_{1}", order.DocNumber, selectedOperation.OperationSequence);

                            // Must run before the export below, because it is what sets
                            // `newReport`.
                            GenerateReport(listProducts);

                            using (MemoryStream memstream = new MemoryStream())
                            {
                                newReport.ExportToPdf(memstream);
                                obj.Picture = memstream.ToArray();
                            }

                            obj.Extension = ".pdf";
                            obj.Link = "";
                            obj.PictureType = PrilaDex.Manufacturing.Core.Enums.ProductionAttachmentPictureType.Pdf;
                            obj.CreatedBy = UIGlobals.UISession.UserInfo.CurrentUserData.UserName;
                            obj.CreateDate = DateTime.Now;
                            obj.ModifiedBy = UIGlobals.UISession.UserInfo.CurrentUserData.UserName;
                            obj.ModifiedDate = DateTime.Now;

                            // Creates the 'Kooperacja' group only when it is missing, so repeated
                            // confirms reuse one group. Its group type is looked up by the name
                            // 'Operacje zlecenia'.
                            uow.ExecuteNonQuery(
                                $@"BEGIN IF NOT EXISTS (SELECT * FROM [MF].[ProductionAttachmentsGroup] WHERE [GroupDescription] = 'Kooperacja')
                                BEGIN INSERT INTO [MF].[ProductionAttachmentsGroup] ([GroupTypID], [GroupDescription], [OptimisticLockField])
                                VALUES ( (SELECT [ID] FROM [MF].[ProductionGroupType] WHERE [GroupTypName] = 'Operacje zlecenia'), 'Kooperacja', 0) END END");
                            // Reads the group's key back; `ExecuteScalar` returns the first column
                            // of the first row found.
                            object result = uow.ExecuteScalar($"SELECT [ID] FROM [MF].[ProductionAttachmentsGroup] WHERE [GroupDescription] = 'Kooperacja'");
                            ProductionAttachmentsGroup group = uow.GetObjectByKey(typeof(ProductionAttachmentsGroup), result) as ProductionAttachmentsGroup;
                            obj.GroupID = group;

                            this.selectedOperation.ProductionOrderOperationAttachmentsCollection.Add(obj);
                            // The cast expects the state lookup to hold a `CooperantState`;
                            // `AfterLoad` seeds it with value 0.
                            this.selectedOperation.CooperantState = (CooperantState)btnEditContactorState.EditValue;

                            selectedOperation.Save();
                            order.Save();
                            cooperantSelectedInventory.Save();
                            // Committing here persists the header before the loop, so
                            // `cooperantSelectedInventory.Id` is available as the key of the
                            // position rows.
                            uow.CommitChanges();

                            foreach (CooperantSelectedProducts item in listProducts)
                            {
                                // Position rows are written with direct SQL outside the unit of
                                // work. If one insert throws, the header and any earlier rows are
                                // already stored, the catch shows an error and the form stays
                                // open.
                                var query = @"INSERT INTO [MF].[ProductionCooperantInventoryPoz]
                        ([CooperantInventoryId]
                        ,[ItemId]
                        ,[QTY]
                        ,[ItemUoM]
                        ,[Description]           
                        ,[State]) 
                    VALUES (@p0, @p1, @p2, @p3, @p4, @p5) ";
                                // A null unit of measure or description is stored as an empty
                                // string, and the state is stored as its integer value.
                                var parameters = new QueryParameterCollection(
                                    new OperandValue(cooperantSelectedInventory.Id),
                                    new OperandValue(item.ItemId),
                                    new OperandValue(item.Qty),
                                    new OperandValue(item.ItemUoM ?? ""),
                                    new OperandValue(item.Description ?? ""),
                                    new OperandValue((int)btnEditContactorState.EditValue));
                                uow.ExecuteNonQuery(query, parameters);
                            }

                            // The form closes only after every position row has been inserted.
                            Close();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any exception on the confirm path ends up here; `cancel` is not set in this
                // case.
                UIErrorMessage message = new UIErrorMessage("Błąd podczas operacji generowania załącznika kooperanta.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                message.ShowDialog();
            }
        }

        /// <summary>
        /// Each call creates a new `PrintoutCooperant`. It loads its layout from the active default
        /// label in the "Kooperant" group, or stores the built-in layout as that default so later
        /// calls load it from the database.
        /// </summary>
        public void GenerateReport(List<CooperantSelectedProducts> products)
        {
            newReport = new PrintoutCooperant();

            // If several labels match, `FirstOrDefault` takes whichever the query returns first.
            var rpt = uow.Query<ProductionProductLabel>().Where(x => x.Group == "Kooperant" && x.IsDefaultForSelectedGroup == true && x.Active == true).FirstOrDefault();

            if (rpt != null)
            {
                using (var memstream = new MemoryStream(rpt.File))
                {
                    newReport.LoadLayout(memstream);
                }
            }
            else
            {
                rpt = new ProductionProductLabel(uow);

                rpt.Group = "Kooperant";
                rpt.Name = "domyślny";
                rpt.Code = "Kooperant";

                using (var memstream = new MemoryStream())
                {
                    newReport.SaveLayout(memstream);
                    byte[] data = memstream.ToArray();
                    rpt.File = data;
                }
                rpt.IsDefaultForSelectedGroup = true;
                rpt.Active = true;
                // This commit also flushes any other pending changes in `uow`, including when it
                // is reached from the preview button.
                uow.CommitChanges();
            }

            // A failure to set the page footer is ignored and report generation continues.
            try
            {
                ((PrintoutCooperant)newReport).SetPageFooter();
            }
            catch { }


            // The parameter names must exist in the loaded layout; if one is missing, the
            // exception is ignored and the parameters after it stay unset.
            try
            {
                newReport.Parameters["DataWystawienia"].Value = cooperantSelectedInventory.DateCreate;
                newReport.Parameters["DataOdbioru"].Value = cooperantSelectedInventory.DateReceipt;
                newReport.Parameters["Opis"].Value = cooperantSelectedInventory.Note ?? "";
            }
            catch { }

            // The report is bound to a single-record list holding the order, the contractor, the
            // selected operations and the chosen items.
            CooperantPrintoutData cooperantData = new CooperantPrintoutData();
            cooperantData.ProductionOrder = order;
            cooperantData.SelectedCooperants = this.cooperantSelectedInventory.Cooperant;
            cooperantData.SelectedOperations = new List<ProductionOrderOperation>();

            // Collects the rows ticked in the operations grid; `BindGrids` ticks the current
            // operation's row when it finds it.
            for (var i = 0; i < gvCooperantOperations.RowCount; i++)
            {
                if (gvCooperantOperations.IsRowSelected(i))
                {
                    cooperantData.SelectedOperations.Add(gvCooperantOperations.GetRow(i) as ProductionOrderOperation);
                }
            }

            cooperantData.SelectedOrderItems = products;
            List<CooperantPrintoutData> list = new List<CooperantPrintoutData>();
            list.Add(cooperantData);
            newReport.DataSource = list;
        }

        public void FrmItemCard_OtherMenuButtonClick(int buttonID, object itemKey)
        {
            try
            {
                switch ((ButtonID)buttonID)
                {
                    case ButtonID.PrzypiszIlosci:
                        {
                            // Checks the grid selection, while the loop reads `IsSelected`; both
                            // describe the same rows because the check box is bound to
                            // `IsSelected` in `BindGrids`.
                            if (gvCooperantProducts.GetSelectedRows().Count() > 0)
                            {
                                foreach (var item in cooperantSelectedProducts.Where(x => x.IsSelected))
                                {
                                    // Copies the planned quantity from the first BOM line with the
                                    // same item. For example, two lines for item 7 planned at 5
                                    // and 3 both receive 5. A product with no matching line makes
                                    // this throw, and the catch below reports it.
                                    item.Qty = this.order.ProductionOrderBOMs.FirstOrDefault(x => x.Item.HMID == item.ItemId).QTYPlanned;
                                }
                                // Redraws the grid so it shows the quantities just written into
                                // the list items.
                                gvCooperantProducts.RefreshData();
                            }
                            else
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show("Nie zaznaczono surowców dla których mają zostać przypisane ilości.",
                                "Kooperacja", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            break;
                        }

                    case ButtonID.Podglad:
                        {
                            // The preview uses the checked rows without the quantity checks done
                            // on confirm.
                            var data = cooperantSelectedProducts.Where(x => x.IsSelected).ToList();

                            GenerateReport(data);
                            var printTool = new ReportPrintTool(newReport);
                            printTool.ShowRibbonPreviewDialog();
                            break;
                        }

                    case ButtonID.PlikiPowiazane:
                        {
                            break;
                        }
                    case ButtonID.Odswiez:
                        {
                            // Discards every uncommitted change in `uow`, such as the unsaved
                            // header, before closing.
                            uow.DropChanges();
                            Close();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage message = new UIErrorMessage("Błąd podczas operacji.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                message.ShowDialog();
            }
        }
        #endregion

        #region UIBase
        public override void DoLoadObject()
        {
            try
            {
                // The whole settings collection is loaded and then filtered in memory by the
                // operation's `ID`.
                var cooperantSetting = new XPCollection<ProductionCooperantSettings>(uow).Where(x => x.Operation.ID == this.selectedOperation.Operation.ID).ToList();
                foreach (var item in cooperantSetting)
                {
                    // A contractor configured in several matching settings is added once per
                    // setting.
                    contractors.Add(item.Cooperant);
                }

                gcCooperantOperations.DataSource = this.order.ProductionOrderOperations;
                foreach (ProductionOrderBOM item in this.order.ProductionOrderBOMs)
                {
                    // BOM lines are preticked when their operation has the same `OperationCode` as
                    // the selected one; lines without an `OrderOperation` are never preticked.
                    bool isSelected = item.OrderOperation?.Operation.OperationCode == this.selectedOperation.Operation.OperationCode ? true : false;
                    // Every product starts with quantity 0, so the user must enter one or use
                    // `PrzypiszIlosci` before confirming.
                    CooperantSelectedProducts cooperantSelected = new CooperantSelectedProducts(isSelected, item.Item.HMID, item.Item.ItemCode, item.Item.ItemName, "", 0, item.Item.UoM, 0);
                    cooperantSelectedProducts.Add(cooperantSelected);
                }
                gcCooperantProducts.DataSource = cooperantSelectedProducts;
            }
            catch (Exception ex)
            {
                UIErrorMessage message = new UIErrorMessage("Błąd podczas ładowania danych.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                message.ShowDialog();
            }
        }

        public override void ConfigureMenu()
        {
            CooperantManu.MenuCooperant(RibbonControlDoc);
        }

        /// <summary>
        /// Depends on `contractors` filled by `DoLoadObject`. Assigning the single contractor fires
        /// `BtnEditContactorCode_EditValueChanged`, which fills the header, name and NIP.
        /// </summary>
        public override void AfterEndLoad()
        {
            if (contractors.Count == 1)
            {
                btnEditContactorCode.EditValue = contractors[0].Id;
            }
        }

        public override void AfterLoad()
        {
            // Starts the state lookup at the enum's 0 value, which the confirm path casts and
            // stores.
            btnEditContactorState.EditValue = (CooperantState)0;
        }

        public override void SetBindings()
        {
            BindGrids();
            // The lookup stores the contractor `Id` and shows its `Shortcut`.
            btnEditContactorCode.Properties.DataSource = (contractors);
            btnEditContactorCode.Properties.ValueMember = ("Id");
            btnEditContactorCode.Properties.DisplayMember = ("Shortcut");
            btnEditContactorCode.Properties.PopulateViewColumns();
            // The null checks cover columns that `PopulateViewColumns` did not create.
            var firstColumn = btnEditContactorCode.Properties.View.Columns.ColumnByFieldName("Shortcut");
            var secondColumn = btnEditContactorCode.Properties.View.Columns.ColumnByFieldName("Name");
            var idColumn = btnEditContactorCode.Properties.View.Columns.ColumnByFieldName("Id");
            if (firstColumn != null)
                firstColumn.Caption = "Kod";
            if (secondColumn != null)
                secondColumn.Caption = "Nazwa";
            if (idColumn != null)
                idColumn.Visible = false;

            // The chained assignments give the editor and the header the same timestamp.
            dateCreateContractor.EditValue = this.cooperantSelectedInventory.DateCreate = DateTime.Now;
            datePickUpContractor.EditValue = this.cooperantSelectedInventory.DateReceipt = DateTime.Now;

            btnEditContactorState.Properties.DisplayMember = ("Value");
            btnEditContactorState.Properties.ValueMember = ("Key");
            // `Key` is what `EditValue` holds and `Value` is what the user sees.
            btnEditContactorState.Properties.DataSource = EnumHelper.ToList(typeof(CooperantState));

            btnEditContactorState.Properties.ShowHeader = false;
            btnEditContactorState.Properties.PopulateColumns();
            // Each time the popup opens, every column except the one captioned "Value" is hidden.
            btnEditContactorState.Properties.BeforePopup += new EventHandler((object sender, EventArgs e) =>
            {
                LookUpEdit edit = sender as LookUpEdit;
                foreach (DevExpress.XtraEditors.Controls.LookUpColumnInfo item in edit.Properties.Columns)
                {
                    if (item.Caption == "Value")
                    {
                        item.Visible = true;

                    }
                    else
                    {
                        item.Visible = false;
                    }
                }
            });
        }

        public void BindGrids()
        {
            try
            {
                // Opens the form on the raw-material tab.
                xtraTabPage.SelectedTabPage = tabSelectSource;
                //Grid Operacji początkowych
                CommonFunctions.ConfigureGrid(gcCooperantOperations, false, false, false, true, false);

                // Check-box row selection is what `GenerateReport` reads through `IsRowSelected`.
                gvCooperantOperations.OptionsSelection.MultiSelect = true;
                gvCooperantOperations.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DevExpress.Utils.DefaultBoolean.True;
                gvCooperantOperations.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;

                gvCooperantOperations.Columns.Clear();
                // Rows are sorted by operation sequence.
                var column = AddColumn(ref gvCooperantOperations, typeof(ProductionOrderOperation), "OperationSequence", "Indeks", PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Text, true, false, null, 80);
                column.SortMode = DevExpress.XtraGrid.ColumnSortMode.Default;
                column.SortIndex = 0;
                column = AddColumn(ref gvCooperantOperations, typeof(ProductionOrderOperation), "Operation.OperationCode", "Kod", PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Resources, true, false, null, 100);
                column = AddColumn(ref gvCooperantOperations, typeof(ProductionOrderOperation), "Operation.OperationName", "Nazwa", PrilaDex.Manufacturing.UI.Enums.UIColumnPresentationType.Resources, true, false, null, 150);


                //Grid Surowców
                CommonFunctions.ConfigureGrid(gcCooperantProducts, false, false, true, true, false);

                gvCooperantProducts.OptionsSelection.MultiSelect = true;
                gvCooperantProducts.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DevExpress.Utils.DefaultBoolean.True;
                gvCooperantProducts.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
                // Ties each row's check box to the `IsSelected` property, so ticking a row updates
                // the flag that confirm and preview filter on.
                gvCooperantProducts.OptionsSelection.CheckBoxSelectorField = "IsSelected";

                gvCooperantProducts.Columns.Clear();
                {
                    var colSelected = gvCooperantProducts.Columns.Add();
                    colSelected.FieldName = "IsSelected";
                    colSelected.Name = colSelected.FieldName;
                    colSelected.Caption = "Wybrany";
                    colSelected.Width = 60;
                    colSelected.VisibleIndex = 1;
                    colSelected.OptionsColumn.ReadOnly = true;
                    // Hidden because the check box selector already shows this value.
                    colSelected.Visible = false;
                }

                {
                    var colCode = gvCooperantProducts.Columns.Add();
                    colCode.FieldName = "ItemCode";
                    colCode.Name = colCode.FieldName;
                    colCode.Caption = "Kod";
                    colCode.Width = 100;
                    colCode.VisibleIndex = 2;
                    colCode.OptionsColumn.ReadOnly = true;
                }

                {
                    var colName = gvCooperantProducts.Columns.Add();
                    colName.FieldName = "ItemName";
                    colName.Name = colName.FieldName;
                    colName.Caption = "Nazwa";
                    colName.Width = 150;
                    colName.VisibleIndex = 3;
                    colName.OptionsColumn.ReadOnly = true;
                }

                {
                    var colDesc = gvCooperantProducts.Columns.Add();
                    colDesc.FieldName = "Description";
                    colDesc.Name = colDesc.FieldName;
                    colDesc.Caption = "Opis";
                    colDesc.Width = 150;
                    colDesc.VisibleIndex = 4;
                    // Editable; the text entered here is written to each position row's
                    // `Description`.
                    colDesc.OptionsColumn.ReadOnly = false;
                }

                {
                    var colQty = gvCooperantProducts.Columns.Add();
                    colQty.FieldName = "Qty";
                    colQty.Name = colQty.FieldName;
                    colQty.Caption = "Ilość";
                    colQty.Width = 50;
                    colQty.VisibleIndex = 5;
                    colQty.OptionsColumn.ReadOnly = false;
                    // The n4 mask allows four decimals, the same precision the confirm check
                    // rounds to.
                    var riQuantity = new RepositoryItemTextEdit();
                    riQuantity.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                    riQuantity.Mask.EditMask = "n4";
                    riQuantity.UseMaskAsDisplayFormat = true;
                    colQty.ColumnEdit = riQuantity;
                }

                {
                    var colUom = gvCooperantProducts.Columns.Add();
                    colUom.FieldName = "ItemUoM";
                    colUom.Name = colUom.FieldName;
                    colUom.Caption = "Jm";
                    colUom.Width = 50;
                    colUom.VisibleIndex = 6;
                    colUom.OptionsColumn.ReadOnly = true;
                }

                // Finds the first row with the selected operation's code. If it is found, it is
                // ticked and the grid is disabled so the operation choice cannot change; otherwise
                // the grid stays editable.
                int rowIndex = gvCooperantOperations.LocateByValue("Operation.OperationCode", this.selectedOperation.Operation.OperationCode);
                if (rowIndex != GridControl.InvalidRowHandle)
                {
                    gvCooperantOperations.FocusedRowHandle = rowIndex;
                    gvCooperantOperations.SelectRow(rowIndex);
                    gcCooperantOperations.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage message = new UIErrorMessage("Błąd podczas wyświeltania okna.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                message.ShowDialog();
            }
        }
        #endregion
    }
}
