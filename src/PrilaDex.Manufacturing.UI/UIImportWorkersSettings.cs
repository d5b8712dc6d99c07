/*
 * Lists the persons who have no worker yet and creates a worker for each person the user checks,
 * in the unit of work it is given. A person counts as imported when some worker's Code equals the
 * person's Id as text; anonymized persons are left out. Import adds one ProductionWorker per
 * checked person and commits. A failed commit drops the unit of work's changes and keeps the
 * window open.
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
    /// Import of workers from the company's persons (SSCommon.STPersons) into the workers dictionary
    /// ("Import"): the persons not imported yet are listed, and each checked one becomes a worker
    /// whose code is the person's id and whose name is the person's first name and surname; OK saves
    /// them in the dictionary's unit of work.
    /// </summary>
    public class UIImportWorkersSettings : XtraForm
    {
        private readonly UnitOfWork uow;
        private readonly CheckedListBox persons = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public UIImportWorkersSettings(UnitOfWork uow)
        {
            this.uow = uow;
            Text = "Import pracowników";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 460);
            var buttons = new PanelControl { Dock = DockStyle.Bottom, Height = 40 };
            var ok = new SimpleButton { Text = "Importuj", Size = new Size(90, 26), Location = new Point(220, 7) };
            var cancel = new SimpleButton { Text = "Anuluj", DialogResult = DialogResult.Cancel, Size = new Size(90, 26), Location = new Point(320, 7) };
            ok.Click += (s, e) => Import();
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            CancelButton = cancel;
            Controls.Add(persons);
            Controls.Add(buttons);

            // Worker codes are read once, when the window opens. For example, a worker with Code
            // "42" hides the person whose Id is 42.
            var codes = new XPCollection<ProductionWorker>(uow).Select(w => w.Code).ToList();
            // Persons are sorted by surname, then by first name.
            foreach (var person in new XPCollection<STPersons>(uow).Where(p => !p.Anonymized && !codes.Contains(p.Id.ToString())).OrderBy(p => p.Surname).ThenBy(p => p.Firstname))
                persons.Items.Add(new Choice(person));
        }

        private void Import()
        {
            // With nothing checked, only a hint is shown and no worker is created.
            if (persons.CheckedItems.Count == 0)
            {
                XtraMessageBox.Show("Zaznacz osoby do zaimportowania.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            foreach (Choice choice in persons.CheckedItems)
                new ProductionWorker(uow) { Code = choice.Person.Id.ToString(), Name = choice.ToString() };
            try
            {
                uow.CommitChanges();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // DropChanges discards the new workers together with anything else pending in this
                // unit of work, which belongs to the caller.
                uow.DropChanges();
                XtraMessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private class Choice
        {
            public Choice(STPersons person) { Person = person; }
            public STPersons Person { get; }
            /// <summary>
            /// Trim removes the joining space when either part of the name is empty, so an empty
            /// first name leaves only the surname.
            /// </summary>
            public override string ToString() => (Person.Firstname + " " + Person.Surname).Trim();
        }
    }
}
