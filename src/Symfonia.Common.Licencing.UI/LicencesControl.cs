/*
 * Lets the user see the licences held and enter a new one: the constructor builds a details list
 * and an entry row, then fills the list from FLicencing.GetLicences. Save checks both fields,
 * passes a new CLicence to FLicencing.SaveLicence, shows its result and reloads the list, so a
 * refused licence never appears.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex;
using Symfonia.Common.Defs;

namespace Symfonia.Common.Licencing.UI
{
    /// <summary>
    /// The licence settings: lists the licences held (FLicencing.GetLicences) and takes a licence
    /// number with its activation code, which FLicencing.SaveLicence verifies; a licence it refuses
    /// is not kept.
    /// </summary>
    public class LicencesControl : UserControl
    {
        private readonly ListView _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        private readonly TextBox _number = new TextBox { Width = 200 };
        private readonly TextBox _code = new TextBox { Width = 200 };
        /// <summary>
        /// DialogResult.None keeps a click on Save from closing a modal host form; only Close sets
        /// Cancel.
        /// </summary>
        private readonly Button _save = new Button { Text = "Zapisz", DialogResult = DialogResult.None };
        private readonly Button _close = new Button { Text = "Zamknij", DialogResult = DialogResult.Cancel };

        public LicencesControl()
        {
            MinimumSize = new Size(480, 300);
            Size = MinimumSize;
            _list.Columns.Add("Numer licencji", 160);
            _list.Columns.Add("Prefiks", 80);
            _list.Columns.Add("Rodzaj", 100);
            _list.Columns.Add("Ważna do", 100);

            var entry = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.LeftToRight };
            entry.Controls.AddRange(new Control[] { new Label { Text = "Numer:", AutoSize = true }, _number,
                new Label { Text = "Kod aktywacji:", AutoSize = true }, _code, _save, _close });
            Controls.Add(_list);
            Controls.Add(entry);

            _save.Click += (s, e) => _Save();
            _Load();
        }

        /// <summary>
        /// Exposed so the host form can bind Enter and Escape to these buttons.
        /// </summary>
        public IButtonControl AcceptButton() => _save;

        public IButtonControl CancelButton() => _close;

        private void _Load()
        {
            _list.Items.Clear();
            // The cast picks the ICondition[] overload over the FilterItems one, which a bare null
            // would make ambiguous; on an error or a null list the table stays empty.
            if (FLicencing.GetLicences(false, (Symfonia.Common.DAL.ICondition[])null, out List<ILicence> licences).Error || licences == null)
                return;
            // Cells follow the header order; a licence without ValidTo shows an empty date.
            foreach (var l in licences)
                _list.Items.Add(new ListViewItem(new[] { l.LicenceNumber, l.Prefix, l.Kind.ToString(), l.ValidTo?.ToShortDateString() ?? string.Empty }));
        }

        private void _Save()
        {
            if (string.IsNullOrWhiteSpace(_number.Text) || string.IsNullOrWhiteSpace(_code.Text))
            {
                Messenger.ShowWarning("Podaj numer licencji i kod aktywacji.");
                return;
            }
            // Each attempt gets a fresh Guid identifier; surrounding blanks are trimmed from the
            // number and the code.
            var licence = new CLicence { ID = new CIdentifier(Guid.NewGuid()), LicenceNumber = _number.Text.Trim(), ActivationCode = _code.Text.Trim() };
            Messenger.ShowResult(FLicencing.SaveLicence(licence), "Licencję zapisano.", "Nie zapisano licencji.");
            // Reloads whatever the outcome, so the list shows only what FLicencing holds.
            _Load();
        }
    }
}
