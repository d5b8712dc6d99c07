/*
 * Shows a modal dialog that hosts an InteligentValues control filled with the given values and
 * gives back what the user entered. ShowFormValues creates, shows and disposes the form, and reads
 * the values only on OK. Both the initialize result and the read result go through
 * SCTUtility.Verify.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Symfonia.Common.Defs;
using PrilaDex.UI.Controls;

namespace PrilaDex.UI.Forms
{
    /// <summary>A dialog asking for the given values (InteligentValues) with OK / cancel.</summary>
    public class InteligentValuesForm : FormWithHelpCtrl
    {
        private readonly InteligentValues _values = new InteligentValues { Dock = DockStyle.Fill };

        public InteligentValuesForm(string title, string helpKeyWord, List<IInteligentTextValue> values)
        {
            Text = title;
            HelpKeyWord = helpKeyWord;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            // 60 for the buttons plus 30 per value; for example 3 values give 420 by 150, and a
            // null list counts as none.
            ClientSize = new Size(420, 60 + 30 * (values != null ? values.Count : 0));

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // The fill control is added before the bottom panel, so the panel docks first and the
            // fill takes the remaining space.
            Controls.Add(_values);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;

            // Runs last, once the control is placed on the form.
            SCTUtility.Verify(_values.Initialize(values));
        }

        public IResult GetReturnValues(out Dictionary<string, string> values)
        {
            return _values.GetReturnValues(out values);
        }

        /// <summary>Shows the dialog; on OK the entered values (id -> value), otherwise null.</summary>
        public static DialogResult ShowFormValues(string title, string helpKeyWord, List<IInteligentTextValue> values, out Dictionary<string, string> returnValues)
        {
            // Remains null unless the answer is OK.
            returnValues = null;
            using (var form = new InteligentValuesForm(title, helpKeyWord, values))
            {
                DialogResult answer = form.ShowDialog();
                if (answer == DialogResult.OK)
                    SCTUtility.Verify(form.GetReturnValues(out returnValues));
                return answer;
            }
        }
    }
}
