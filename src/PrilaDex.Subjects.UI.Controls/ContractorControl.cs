/*
 * Builds a two-column table of labelled editors, one row per contractor property, where each row
 * pairs its control with a getter and a setter on IRepositoryContractor. InitializeByContractor
 * copies the contractor's values into the controls while the filling flag is set, so the change
 * events it causes do not mark the form dirty. FillDataFromControls writes the trimmed texts and
 * the check state back into that same contractor object. _Validate reads the NIP and REGON rows by
 * their position in the field list, so the order of the Add calls in the constructor matters.
 * Changed sets UnsavedChanges and raises DataChanged only for edits made outside filling.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.UI.temp.subjects.Resources;
using Symfonia.Common.Subjects.Contractors;
using Symfonia.Common.Subjects.Persons;

namespace PrilaDex.Subjects.UI.Controls
{
    /// <summary>
    /// The data of a contractor of the documents system as fields: code, name, tax identifiers, address and
    /// contact, activity. InitializeByContractor shows a contractor; FillDataFromControls writes the fields
    /// back to it; _Validate tells what looks suspicious (a NIP or REGON with a wrong form or check digit).
    /// </summary>
    public class ContractorControl : UserControl
    {
        /// <summary>
        /// One row: its editor control and how its value is read from and written to a contractor,
        /// boxed as object so that text rows and the check row share one list.
        /// </summary>
        private sealed class Field
        {
            public Control Control;
            public Func<IRepositoryContractor, object> Get;
            public Action<IRepositoryContractor, object> Set;
        }

        /// <summary>
        /// Rows in the order they were added; a row's index here is also its table row, and
        /// Text(index) relies on it.
        /// </summary>
        private readonly List<Field> fields = new List<Field>();
        private readonly TableLayoutPanel table;
        /// <summary>
        /// True while InitializeByContractor writes the controls, so that Changed ignores the
        /// events this raises.
        /// </summary>
        private bool filling;
        private bool canEdit = true;

        public ContractorControl()
        {
            // Column 0 sizes itself to the widest label, and column 1 takes the rest of the width.
            table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            // The order of these calls fixes the row indices: NIP lands at index 2 and REGON at 4,
            // which _Validate reads; moving rows breaks those checks.
            AddText(TextResources.lblCode, c => c.Shortcut, (c, v) => c.Shortcut = v);
            AddText(TextResources.lblName, c => c.Name, (c, v) => c.Name = v);
            AddText(TextResources.lblNIP, c => c.NIP, (c, v) => c.NIP = v);
            AddText(TextResources.lblNIPUE, c => c.NIPUE, (c, v) => c.NIPUE = v);
            AddText(TextResources.lblREGON, c => c.REGON, (c, v) => c.REGON = v);
            AddText(TextResources.lblPESEL, c => c.PESEL, (c, v) => c.PESEL = v);
            AddText(TextResources.lblStreet, c => c.Street, (c, v) => c.Street = v);
            AddText(TextResources.lblHouseNumber, c => c.HouseNumber, (c, v) => c.HouseNumber = v);
            AddText(TextResources.lblFlatNumber, c => c.FlatNumber, (c, v) => c.FlatNumber = v);
            AddText(TextResources.lblPostalCode, c => c.PostalCode, (c, v) => c.PostalCode = v);
            AddText(TextResources.lblCity, c => c.City, (c, v) => c.City = v);
            AddText(TextResources.lblPostOffice, c => c.PostOffice, (c, v) => c.PostOffice = v);
            AddText(TextResources.lblPostOfficeBox, c => c.PostOfficeBox, (c, v) => c.PostOfficeBox = v);
            AddText(TextResources.lblCommune, c => c.Commune, (c, v) => c.Commune = v);
            AddText(TextResources.lblDistrict, c => c.District, (c, v) => c.District = v);
            AddText(TextResources.lblProvince, c => c.Province, (c, v) => c.Province = v);
            AddText(TextResources.lblCountry, c => c.Country, (c, v) => c.Country = v);
            AddText(TextResources.lblPhone, c => c.Phone, (c, v) => c.Phone = v);
            AddText(TextResources.lblEmail, c => c.Email, (c, v) => c.Email = v);
            // The only check box row, whose value travels as a boxed bool.
            AddCheck(TextResources.lblActive, c => c.Active, (c, v) => c.Active = v);
            Controls.Add(table);
        }

        /// <summary>Raised when the user changes a field.</summary>
        public event EventHandler DataChanged;

        /// <summary>Whether the fields were changed since the contractor was shown.</summary>
        public bool UnsavedChanges { get; set; }

        /// <summary>The contractor shown (FillDataFromControls writes the fields to it).</summary>
        public IRepositoryContractor _data { get; private set; }

        /// <summary>Whether the fields can be changed.</summary>
        public bool CanEdit
        {
            get { return canEdit; }
            set
            {
                canEdit = value;
                // Enables or disables every row's editor; the labels are left as they are.
                foreach (Field f in fields)
                    f.Control.Enabled = value;
            }
        }

        public void InitializeByContractor(IRepositoryContractor contractor)
        {
            _data = contractor;
            filling = true;
            try
            {
                foreach (Field f in fields)
                {
                    // With a null contractor every text row is cleared and the check box
                    // unchecked, while _data stays null, so a later FillDataFromControls writes
                    // nothing.
                    object value = contractor == null ? null : f.Get(contractor);
                    // A value that is not a bool leaves the box unchecked, and a null string shows
                    // as empty text.
                    if (f.Control is CheckBox check)
                        check.Checked = value is bool b && b;
                    else
                        f.Control.Text = value as string ?? string.Empty;
                }
            }
            finally
            {
                // Reset in finally so that a throwing getter cannot leave filling true, which
                // would make later user edits go unnoticed.
                filling = false;
            }
            // Cleared after filling, because the events from filling were ignored and the fields
            // now match the contractor.
            UnsavedChanges = false;
        }

        public void FillDataFromControls()
        {
            if (_data == null)
                return;
            // Texts are trimmed first, so " abc " is written as "abc", and an empty field is
            // written as an empty string, not null; UnsavedChanges is not reset here.
            foreach (Field f in fields)
                f.Set(_data, f.Control is CheckBox check ? (object)check.Checked : f.Control.Text.Trim());
        }

        /// <summary>What the business checks find suspicious in the fields (NIP, REGON), one line each; empty when nothing.</summary>
        public string _Validate()
        {
            StringBuilder messages = new StringBuilder();
            // Row 2 is the NIP field and row 4 the REGON field, by the constructor's order.
            string nip = Text(2), regon = Text(4);
            // An empty NIP, or one FContractorsChecks.IsForeign reports as foreign, is not
            // checked.
            if (!string.IsNullOrWhiteSpace(nip) && !FContractorsChecks.IsForeign(nip))
            {
                FPersons.CheckNIP(nip, out bool isNip);
                if (!isNip)
                    messages.AppendLine(TextResources.NipValidateInfo);
            }
            if (!string.IsNullOrWhiteSpace(regon))
            {
                // A bad format is reported first; the check digit is reported only when the format
                // is right, so REGON adds at most one line.
                FPersons.CheckREGON(regon, out bool format, out bool control);
                if (!format)
                    messages.AppendLine(TextResources.RegonFormatValidateInfo);
                else if (!control)
                    messages.AppendLine(TextResources.RegonValidateInfo);
            }
            // Trim drops the newline of the last AppendLine, so with no findings the result is an
            // empty string.
            return messages.ToString().Trim();
        }

        private string Text(int index) => fields[index].Control.Text.Trim();

        private void AddText(string label, Func<IRepositoryContractor, string> get, Action<IRepositoryContractor, string> set)
        {
            TextBox box = new TextBox { Dock = DockStyle.Fill };
            box.TextChanged += (s, e) => Changed();
            // Wraps the typed getter and setter into the object form; the setter casts back to
            // string.
            Add(label, box, c => get(c), (c, v) => set(c, (string)v));
        }

        private void AddCheck(string label, Func<IRepositoryContractor, bool> get, Action<IRepositoryContractor, bool> set)
        {
            CheckBox box = new CheckBox { AutoSize = true };
            box.CheckedChanged += (s, e) => Changed();
            Add(label, box, c => get(c), (c, v) => set(c, (bool)v));
        }

        /// <summary>
        /// The label goes in column 0 and the control in column 1 of row fields.Count - 1, the row
        /// just added, so the first field sits in row 0.
        /// </summary>
        private void Add(string label, Control control, Func<IRepositoryContractor, object> get, Action<IRepositoryContractor, object> set)
        {
            fields.Add(new Field { Control = control, Get = get, Set = set });
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, fields.Count - 1);
            table.Controls.Add(control, 1, fields.Count - 1);
        }

        private void Changed()
        {
            // Events raised by filling the fields in code are dropped.
            if (filling)
                return;
            UnsavedChanges = true;
            DataChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
