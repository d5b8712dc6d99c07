/*
 * A base control that lays out pairs of a label and a read-only, borderless text box in a
 * two-column table, and two views built on it: a natural person and a legal entity of a tax form.
 * Each view's property setter stores the object and redraws every row from it. A null object gives
 * the same labels with empty values.
 */
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.ElectronicTaxDeclarations;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>Read-only rows of label and value, the base of the tax form subject views.</summary>
    public abstract class TaxPayerDetailsControl : UserControl
    {
        private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };

        protected TaxPayerDetailsControl()
        {
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Controls.Add(table);
        }

        /// <summary>
        /// Arguments alternate label and value, and pair n goes to row n; for example, 10 arguments
        /// fill rows 0 to 4, and an odd last label is dropped.
        /// </summary>
        protected void ShowRows(params string[] labelsAndValues)
        {
            table.SuspendLayout();
            table.Controls.Clear();
            // Rows are rebuilt from scratch on each call, so old values never linger.
            table.RowCount = 0;
            for (int i = 0; i + 1 < labelsAndValues.Length; i += 2)
            {
                table.Controls.Add(new Label { Text = labelsAndValues[i], AutoSize = true }, 0, i / 2);
                // A null value is shown as an empty box.
                table.Controls.Add(new TextBox { Text = labelsAndValues[i + 1] ?? string.Empty, ReadOnly = true, Dock = DockStyle.Fill, BorderStyle = BorderStyle.None }, 1, i / 2);
            }
            table.ResumeLayout();
            // 22 pixels of minimum height per pair at a width of 300: five pairs give 110, and
            // seven arguments give 3 × 22 = 66.
            MinimumSize = new Size(300, labelsAndValues.Length / 2 * 22);
        }
    }

    /// <summary>The natural person of a tax form: names, date of birth, NIP and PESEL.</summary>
    public class NaturalPersonControl : TaxPayerDetailsControl
    {
        private NaturalPerson person;

        public NaturalPerson Person
        {
            get { return person; }
            set
            {
                person = value;
                // The date is shown as yyyy-MM-dd; a missing person or date gives an empty box.
                ShowRows("Imię:", value?.FirstName, "Nazwisko:", value?.FamilyName,
                    "Data urodzenia:", value?.DateOfBirth?.ToString("yyyy-MM-dd"), "NIP:", value?.NIP, "PESEL:", value?.PESEL);
            }
        }
    }

    /// <summary>The entity of a tax form: full name, NIP and REGON.</summary>
    public class LegalEntityControl : TaxPayerDetailsControl
    {
        private LegalEntity entity;

        public LegalEntity Entity
        {
            get { return entity; }
            set
            {
                entity = value;
                ShowRows("Pełna nazwa:", value?.FullName, "NIP:", value?.NIP, "REGON:", value?.REGON);
            }
        }
    }
}
