/*
 * Collects new work cards in an editable grid and saves them together. The jobs collection starts
 * empty and lives in the window's unit of work. GetOperations adds one unsaved card per matching
 * order operation, the user edits the cells, and IssueJobs deletes the cards left blank, saves the
 * rest through SaveChanges and then empties the grid. The menu handler routes the toolbar buttons
 * to these two methods and to the print preview, and SetBindings picks the time columns from a
 * system parameter.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// Entry of work cards (JOBS_ENTRY): "Pobierz operacje" puts a new work card (ProductionOrderJob)
    /// for each unfinished operation of the open and running orders into the grid; the user fills in
    /// the worker, the time and the quantities; "Wystaw" saves the filled cards (each checked by the
    /// card's own validation on saving) and drops the untouched ones.
    /// </summary>
    public class frmJobEntry : UIBaseRibbonDoc
    {
        private readonly GridControl grdJobs = new GridControl { Dock = DockStyle.Fill };
        private GridView gvJobs = new GridView();
        /// <summary>
        /// Holds only the cards created in this window; they stay pending in mUnitOfWork until
        /// IssueJobs saves them.
        /// </summary>
        private readonly XPCollection<ProductionOrderJob> jobs;

        public frmJobEntry()
        {
            Name = "frmJobEntry";
            Text = "Rejestracja kart pracy";
            ID = "JOBS_ENTRY";
            ClientSize = new Size(1000, 560);
            grdJobs.MainView = gvJobs;
            UserPanel.Controls.Add(grdJobs);
            MainObjectType = typeof(ProductionOrderJob);
            // Only the cards made in this window: none is read from the database.
            jobs = new XPCollection<ProductionOrderJob>(mUnitOfWork, new BinaryOperator("ID", -1));
            jobs.Load();
            OtherMenuButtonClick += frmJobEntry_OtherMenuButtonClick;
            AddGridView(gvJobs);
        }

        public override void ConfigureMenu()
        {
            Navigation.Toolbars.MenuJobEntry(RibbonControlDoc);
        }

        public override void SetBindings()
        {
            // The parameter value is cast straight to bool, so it must be stored as a boolean.
            // True shows start and end times, and false shows a single date with the hours typed
            // in.
            bool detailedTime = (bool)Globals.GetSystemParameters(Module.Defs.ParametersJobsUseDetailedWorkerTime);
            var view = gvJobs;
            view.Columns.Clear();
            AddColumn(ref view, typeof(ProductionOrderJob), "Order.DocNumber", "Zlecenie", UIColumnPresentationType.String, true);
            AddColumn(ref view, typeof(ProductionOrderJob), "Operation.Operation.OperationCode", "Operacja", UIColumnPresentationType.String, true);
            AddColumn(ref view, typeof(ProductionOrderJob), "Operation.Operation.OperationName", "Nazwa operacji", UIColumnPresentationType.String, true, width: 200);
            AddColumn(ref view, typeof(ProductionOrderJob), "Worker", "Pracownik", UIColumnPresentationType.LookUpEdit,
                dataSource: new XPCollection<ProductionWorker>(mUnitOfWork), memberKeyName: Methods.This, memberValueName: "Name", width: 150);
            if (detailedTime)
            {
                AddColumn(ref view, typeof(ProductionOrderJob), "DateStart", "Rozpoczęcie", UIColumnPresentationType.DateTime);
                AddColumn(ref view, typeof(ProductionOrderJob), "DateEnd", "Zakończenie", UIColumnPresentationType.DateTime);
                // Here the hours column is passed true, like the order and operation columns,
                // while the simple branch below leaves it without that flag.
                AddColumn(ref view, typeof(ProductionOrderJob), "Workhours", "Czas [h]", UIColumnPresentationType.Numeric, true);
            }
            else
            {
                AddColumn(ref view, typeof(ProductionOrderJob), "OperationDate", "Data", UIColumnPresentationType.Date);
                AddColumn(ref view, typeof(ProductionOrderJob), "Workhours", "Czas [h]", UIColumnPresentationType.Numeric);
            }
            AddColumn(ref view, typeof(ProductionOrderJob), "QTYMaked", "Ilość dobra", UIColumnPresentationType.QTY);
            AddColumn(ref view, typeof(ProductionOrderJob), "QTYRotten", "Ilość zła", UIColumnPresentationType.QTY);
            AddColumn(ref view, typeof(ProductionOrderJob), "Machine", "Maszyna", UIColumnPresentationType.LookUpEdit,
                dataSource: new XPCollection<ProductionMachine>(mUnitOfWork), memberKeyName: Methods.This, memberValueName: "Name");
            AddColumn(ref view, typeof(ProductionOrderJob), "OperationCompleted", "Zakończona", UIColumnPresentationType.CheckBox);
            AddColumn(ref view, typeof(ProductionOrderJob), "Comments", "Uwagi", UIColumnPresentationType.String, width: 200);
            view.OptionsBehavior.Editable = true;
            grdJobs.DataSource = jobs;
        }

        public void frmJobEntry_OtherMenuButtonClick(int buttonID, object itemKey)
        {
            // MRPCalculation fetches the operations, MovementGenerate issues the cards, and
            // ReportList opens the ribbon print preview of the grid. Any other ID does nothing.
            switch ((ButtonID)buttonID)
            {
                case ButtonID.MRPCalculation:
                    GetOperations();
                    break;
                case ButtonID.MovementGenerate:
                    IssueJobs();
                    break;
                case ButtonID.ReportList:
                    grdJobs.ShowRibbonPrintPreview();
                    break;
            }
        }

        /// <summary>A new card for each unfinished operation of the open and running orders that has none in the grid yet.</summary>
        public void GetOperations()
        {
            // Matches operations of orders that are Open or InProgress, are not flagged Completed,
            // and have a status that is neither Done nor Cancelled. The results are sorted by
            // order number, then by LP.
            var criteria = CriteriaOperator.Parse("[Order.OrderStatus] In (?, ?) And [Completed] = False And [OperationStatus] <> ? And [OperationStatus] <> ?",
                ProductionOrderStatus.Open, ProductionOrderStatus.InProgress, OperationStatus.Done, OperationStatus.Cancelled);
            var operations = new XPCollection<ProductionOrderOperation>(mUnitOfWork, criteria,
                new SortProperty("Order.DocNumber", DevExpress.Xpo.DB.SortingDirection.Ascending), new SortProperty("LP", DevExpress.Xpo.DB.SortingDirection.Ascending));
            // Lists the IDs of operations that already have a card in the grid, so fetching twice
            // adds nothing twice. For example, with cards for operations 5 and 7 and a query
            // returning 5, 7 and 9, only 9 gets a card. Saved cards leave the grid, so after
            // Wystaw a still-matching operation gets a fresh card on the next fetch.
            var present = jobs.Where(j => j.Operation != null).Select(j => j.Operation.ID).ToList();
            foreach (var operation in operations.Where(o => !present.Contains(o.ID)).ToList())
                jobs.Add(new ProductionOrderJob(mUnitOfWork) { Order = operation.Order, Operation = operation });
            gvJobs.RefreshData();
        }

        /// <summary>Saves the cards that were filled in (a worker or a time given); the others are dropped.</summary>
        public void IssueJobs()
        {
            // Commits the cell being edited so that its value counts in the blank-card test below.
            gvJobs.CloseEditor();
            // A card with no worker and at most zero hours counts as untouched; no worker with 1.5
            // h is kept, and a worker with 0 h is kept. It is removed from the grid and deleted
            // from the unit of work so that saving does not store it. ToList lets the loop change
            // jobs while it iterates.
            foreach (var job in jobs.Where(j => j.Worker == null && j.Workhours <= 0).ToList())
            {
                jobs.Remove(job);
                job.Delete();
            }
            if (jobs.Count == 0)
            {
                XtraMessageBox.Show("Brak wypełnionych kart pracy do wystawienia.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Counted before saving because the grid is emptied afterwards.
            int count = jobs.Count;
            // If the save fails, the cards stay in the grid for correction.
            if (!SaveChanges()) return;
            // Removing only detaches the saved cards from the grid's collection and does not
            // delete them.
            foreach (var job in jobs.ToList())
                jobs.Remove(job);
            gvJobs.RefreshData();
            XtraMessageBox.Show(string.Format("Wystawiono karty pracy: {0}.", count), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
