/*
 * Edits one worker's ProductionWorkerPermissions row with a check box per flag, each bound
 * directly to a property of that row in the unit of work passed in. The row is found by WorkerId,
 * or created when it is missing, so opening the window can add a new row to the unit of work.
 * Zapisz saves the row and commits the whole unit of work. The window itself never calls
 * DropChanges, so unsaved edits are left to the owner of the unit of work.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// What a worker may do on the shop-floor panel (the workers dictionary's "Uprawnienia panelu"):
    /// the flags of the worker's ProductionWorkerPermissions row (made when the worker has none), which
    /// the terminal reads by the worker's id; "Zapisz" saves them with the dictionary's unit of work.
    /// </summary>
    public class UIPanelWorkerPermissions : XtraForm
    {
        /// <summary>
        /// Each pair is a property name of ProductionWorkerPermissions and its caption. One check
        /// box is built per entry, in this order, so each added entry adds a row and 26 pixels of
        /// height.
        /// </summary>
        private static readonly (string Member, string Caption)[] Flags =
        {
            ("InventoryIncome", "Przyjęcie wyrobu (PW)"),
            ("InventoryIncomeCorrection", "Korekta przyjęcia"),
            ("IncomeInventoryChange", "Zmiana magazynu przyjęcia"),
            ("InventoryIssue", "Pobranie materiałów (RW)"),
            ("InventoryIssueCorrection", "Korekta pobrania"),
            ("IssueInventoryChange", "Zmiana magazynu pobrania"),
            ("InventoryTrash", "Odpady"),
            ("BomTable", "Tabela BOM"),
            ("AttachProductToBom", "Dołączanie wyrobu do BOM"),
            ("AttachmentsTechnologyCard", "Załączniki karty technologicznej"),
            ("AttachmentsOrder", "Załączniki zlecenia"),
            ("AttachmentsOperations", "Załączniki operacji"),
            ("AttachmentPrinting", "Drukowanie załączników"),
            ("ChooseProductLabelType", "Wybór etykiety wyrobu"),
            ("ProductLabelPrinting", "Drukowanie etykiet"),
            ("ChangeOrderDueDate", "Zmiana terminu zlecenia"),
            ("OperationReporting", "Raportowanie operacji"),
            ("FinishOrder", "Zakończenie zlecenia"),
        };

        private readonly UnitOfWork uow;

        public UIPanelWorkerPermissions(UnitOfWork uow, ProductionWorker worker)
        {
            this.uow = uow;
            // The first row whose WorkerId equals the worker's ID is used. Otherwise a new row
            // carrying that ID is created.
            Permissions = new XPCollection<ProductionWorkerPermissions>(uow).FirstOrDefault(p => p.WorkerId == worker.ID)
                ?? new ProductionWorkerPermissions(uow) { WorkerId = worker.ID };
            Text = "Uprawnienia w panelu: " + worker.Name;
            StartPosition = FormStartPosition.CenterParent;
            // Height is 26 pixels per flag plus 60: with 18 flags that gives 18 × 26 + 60 = 528.
            ClientSize = new Size(380, Flags.Length * 26 + 60);
            int top = 10;
            foreach (var (member, caption) in Flags)
            {
                var check = new CheckEdit { Location = new Point(12, top), Width = 350 };
                check.Properties.Caption = caption;
                // The member names must match properties of the row. OnPropertyChanged writes each
                // click into the row at once, without waiting for focus to leave the box.
                check.DataBindings.Add("EditValue", Permissions, member, true, DataSourceUpdateMode.OnPropertyChanged);
                Controls.Add(check);
                top += 26;
            }
            // The buttons sit 8 pixels below the last check box, because top has already advanced
            // past it.
            var save = new SimpleButton { Text = "Zapisz", Location = new Point(180, top + 8), Size = new Size(90, 26) };
            var cancel = new SimpleButton { Text = "Anuluj", DialogResult = DialogResult.Cancel, Location = new Point(276, top + 8), Size = new Size(90, 26) };
            save.Click += (s, e) => Save();
            Controls.Add(save);
            Controls.Add(cancel);
            CancelButton = cancel;
        }

        /// <summary>The worker's permissions row shown.</summary>
        public ProductionWorkerPermissions Permissions { get; }

        private void Save()
        {
            try
            {
                // Save marks the row, including a newly created one, for saving. CommitChanges
                // then writes everything pending in the unit of work.
                Permissions.Save();
                uow.CommitChanges();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // On failure DialogResult stays unset, so the window remains open with its edits.
                XtraMessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
