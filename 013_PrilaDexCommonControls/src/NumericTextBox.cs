/*
 * A text box that limits input to digits with an optional fractional part by setting a
 * regular-expression mask on the DevExpress TextEdit named PART_Editor in its template. The mask
 * is rebuilt when the template is applied and when Precision changes. Each build depends on
 * MaxLength, Precision and the current culture's decimal separator.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace PrilaDex.Common.Controls
{
    public class NumericTextBox : TextBox
    {

        #region Constructors

        static NumericTextBox()
        {
            // Precision defaults to an empty string, which SetMask treats as no limit on
            // fractional digits.
            PrecisionProperty = DependencyProperty.Register("Precision", typeof(string), typeof(NumericTextBox), new PropertyMetadata("", OnPrecisionChanged));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericTextBox), new FrameworkPropertyMetadata(typeof(NumericTextBox)));
        }

        private TextEdit TextEditor
        {
            // Returns null while no template exists, so before the template is applied a Precision
            // change leaves the mask to OnApplyTemplate.
            get { return this.Template != null ? this.Template.FindName("PART_Editor", this) as TextEdit : null; }
        }
        #endregion

        #region Public Properties

        #region Precision
        /// <summary>
        /// Availability for change the number of decimals
        /// </summary>
        public static readonly DependencyProperty PrecisionProperty;

        public string Precision
        {
            get
            {
                return (string)this.GetValue(PrecisionProperty);
            }
            set
            {
                this.SetValue(PrecisionProperty, value);
            }
        }

        private static void OnPrecisionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericTextBox ntb = d as NumericTextBox;
            TextEdit textEditor = ntb.TextEditor;
            if (ntb != null && textEditor != null)
            {
                textEditor.MaskType = MaskType.RegEx;
                textEditor.MaskUseAsDisplayFormat = true;
                SetMask(ntb, textEditor);
            }
        }

        #endregion
        #endregion

        #region Public methods
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            NumericTextBox ntb = this;
            TextEdit textEditor = ntb.TextEditor;
            if (ntb != null && textEditor != null)
            {
                textEditor.MaskType = MaskType.RegEx;
                textEditor.MaskUseAsDisplayFormat = true;
                SetMask(ntb, textEditor);
            }
        }
        #endregion

        #region Private methods
        private static void SetMask(NumericTextBox numericTextBox, TextEdit editor)
        {
            // The culture's decimal separator is escaped with a backslash so that a "." matches
            // only a literal point in the regular expression.
            string currentSeparator = "\\" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // With MaxLength above zero the digit count is limited; zero means the TextBox has no
            // length limit, so the unbounded patterns below are used.
            if (numericTextBox.MaxLength > 0)
            {
                if (string.IsNullOrWhiteSpace(numericTextBox.Precision))
                {
                    editor.Mask = "[0-9]{0," + numericTextBox.MaxLength.ToString() + "}";
                }
                else
                {
                    // Precision must parse as an integer here, and a value of zero or less yields
                    // a mask with no separator at all.
                    if (int.Parse(numericTextBox.Precision) > 0)
                    {
                        // One character is reserved for the separator: MaxLength 10 and Precision
                        // "2" give maxDigits 10 - 2 - 1 = 7 and, with a "." separator, the mask
                        // [0-9]{0,7}(\.\d{0,2})?.
                        int maxDigits = numericTextBox.MaxLength - int.Parse(numericTextBox.Precision) - 1;
                        editor.Mask = "[0-9]{0," + maxDigits.ToString() + "}(" + currentSeparator + "\\d{0," + numericTextBox.Precision + "})?";
                    }
                    else
                    {
                        editor.Mask = "[0-9]{0," + numericTextBox.MaxLength.ToString() + "}";
                    }
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(numericTextBox.Precision))
                {
                    // With neither limit, any number of digits is allowed on both sides of an
                    // optional separator.
                    editor.Mask = "[0-9]*(" + currentSeparator + "\\d*)?";
                }
                else
                {
                    if (int.Parse(numericTextBox.Precision) > 0)
                    {
                        editor.Mask = "[0-9]*(" + currentSeparator + "\\d{0," + numericTextBox.Precision + "})?";
                    }
                    else
                    {
                        editor.Mask = "[0-9]*";
                    }
                }
            }
        }
        #endregion
    }
}
