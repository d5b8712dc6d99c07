/*
 * Builds a two-column form from a list of IInteligentTextValue descriptions, one row per
 * description. Initialize replaces any earlier rows and records each input that can return a
 * value, together with its description, in _inputs. GetReturnValues then reads those controls back
 * in row order, converting each one by its type. autoSave text boxes take their starting text from
 * FConfig and write the entered text back to it when the values are read. Both methods report
 * exceptions in the IResult they return instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Symfonia.Common.Defs;

namespace PrilaDex.UI.Controls
{
    /// <summary>
    /// A small form of values, one row each: a label (text only), an edit box (masked for passwords),
    /// an edit box kept in the configuration under its id (autoSave), a set of radio buttons or a
    /// check box. GetReturnValues hands back id -> entered value (radio: the chosen key; check box:
    /// True/False) and stores the autoSave values.
    /// </summary>
    public class InteligentValues : UserControl
    {
        private readonly TableLayoutPanel _table;
        /// <summary>
        /// Holds inputs in row order, but only for descriptions that have an Id and are not labels.
        /// Each control is the one CreateInput made for that type, which the casts in
        /// GetReturnValues depend on.
        /// </summary>
        private readonly List<KeyValuePair<IInteligentTextValue, Control>> _inputs = new List<KeyValuePair<IInteligentTextValue, Control>>();

        public InteligentValues()
        {
            // Column 0 sizes to the labels, and column 1 takes all the remaining width.
            _table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            Controls.Add(_table);
        }

        public IResult Initialize(List<IInteligentTextValue> values)
        {
            CResult result = new CResult("InteligentValues.Initialize");
            try
            {
                _table.SuspendLayout();
                _table.Controls.Clear();
                _table.RowStyles.Clear();
                // Resetting RowCount makes row indexes start again at 0 for the new values.
                _table.RowCount = 0;
                _inputs.Clear();
                Control focus = null;

                // A null list gives an empty form.
                foreach (IInteligentTextValue value in values ?? new List<IInteligentTextValue>())
                {
                    Control input = CreateInput(value);
                    // The post-increment gives the row index before the table grows. The first
                    // value gets row 0 and RowCount becomes 1.
                    int row = _table.RowCount++;
                    _table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    // Check boxes and radio groups carry their own text, so they span both columns
                    // and get no separate label.
                    if (value.Type == EInteligentTextValueType.checkBox || value.Type == EInteligentTextValueType.radioChoose)
                    {
                        _table.Controls.Add(input, 0, row);
                        _table.SetColumnSpan(input, 2);
                    }
                    else
                    {
                        _table.Controls.Add(new Label { Text = value.Label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
                        _table.Controls.Add(input, 1, row);
                    }
                    // Rows without an Id are shown but never returned.
                    if (value.Id != null && value.Type != EInteligentTextValueType.label)
                        _inputs.Add(new KeyValuePair<IInteligentTextValue, Control>(value, input));
                    // Only the first value asking for focus gets it. Focus is set after layout
                    // resumes.
                    if (value.SetFocus && focus == null)
                        focus = input;
                }
                _table.ResumeLayout();
                if (focus != null)
                    focus.Select();
            }
            catch (Exception ex)
            {
                // The exception is recorded in the result, and rows added before it stay in the
                // table.
                result.Add(ex);
            }
            return result;
        }

        private static Control CreateInput(IInteligentTextValue value)
        {
            switch (value.Type)
            {
                case EInteligentTextValueType.label:
                    return new Label { Text = value.Value, AutoSize = true, Anchor = AnchorStyles.Left };
                case EInteligentTextValueType.checkBox:
                    bool isChecked;
                    // TryParse leaves false for null or unparsable text. "True" and "true" both
                    // check the box, matching the True/False text GetReturnValues writes.
                    bool.TryParse(value.Value, out isChecked);
                    return new CheckBox { Text = value.Label, Checked = isChecked, AutoSize = true };
                case EInteligentTextValueType.radioChoose:
                    var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
                    // Each button's Tag holds the key and its Text holds the shown value. The
                    // button whose key equals Value starts checked, and none does if no key
                    // matches.
                    foreach (var pair in value.RadioValues ?? new Dictionary<string, string>())
                        panel.Controls.Add(new RadioButton { Text = pair.Value, Tag = pair.Key, AutoSize = true, Checked = pair.Key == value.Value });
                    return panel;
                default:
                    // Covers plain text, autoSave and any other type. UseMasking hides the typed
                    // characters.
                    var box = new TextBox { Dock = DockStyle.Fill, UseSystemPasswordChar = value.UseMasking };
                    // Only a positive length is applied, so 0 keeps the TextBox default limit.
                    if (value.TextMaxLength > 0)
                        box.MaxLength = value.TextMaxLength;
                    string text = value.Value;
                    if (value.Type == EInteligentTextValueType.autoSave)
                    {
                        // The entity is defined with an empty default, and its stored value then
                        // replaces value.Value as the starting text.
                        SCTUtility.Verify(FConfig.DefineEntity(value.Id, string.Empty, value.Source));
                        SCTUtility.Verify(FConfig.GetEntityValue(value.Id, value.Source, out text));
                    }
                    box.Text = text ?? string.Empty;
                    return box;
            }
        }

        public IResult GetReturnValues(out Dictionary<string, string> values)
        {
            CResult result = new CResult("InteligentValues.GetReturnValues");
            // values is never null, even on error, and keeps whatever entries were read before an
            // exception.
            values = new Dictionary<string, string>();
            try
            {
                foreach (var pair in _inputs)
                {
                    IInteligentTextValue value = pair.Key;
                    Control input = pair.Value;
                    string entered;
                    switch (value.Type)
                    {
                        case EInteligentTextValueType.checkBox:
                            entered = ((CheckBox)input).Checked.ToString();
                            break;
                        case EInteligentTextValueType.radioChoose:
                            // Stays null when no button is checked. Otherwise the loop keeps the
                            // key of the last checked button.
                            entered = null;
                            foreach (Control c in input.Controls)
                            {
                                var rb = c as RadioButton;
                                if (rb != null && rb.Checked)
                                    entered = (string)rb.Tag;
                            }
                            break;
                        default:
                            entered = input.Text;
                            // For each autoSave row the entered text is stored and the
                            // configuration saved, and both results are checked into the returned
                            // result.
                            if (value.Type == EInteligentTextValueType.autoSave)
                            {
                                result.CheckAndVerify(FConfig.SetEntityValue(value.Id, entered, value.Source));
                                result.CheckAndVerify(FConfig.SaveConfig(value.Source));
                            }
                            break;
                    }
                    // The indexer assignment means a duplicate Id keeps the later row's value
                    // instead of throwing.
                    values[value.Id] = entered;
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
    }
}
