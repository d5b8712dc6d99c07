/*
 * Adds an empty value to DateTimePicker. The picker keeps its own Format and CustomFormat and,
 * while empty, shows a custom format that is only the quoted NullValue text. ShowNull and ShowDate
 * switch between the two displays under _applying, which stops those format changes from raising
 * ValueChanged. A date returns when the user closes the drop-down, changes the value while
 * focused, or code sets a non-null Value. Delete or Backspace empties it.
 */
using System;
using System.Windows.Forms;

namespace PrilaDex.UI.Controls
{
    /// <summary>
    /// A date picker whose value may be empty: a null Value shows NullValue instead of a date; the
    /// user picking a date (or a non-null set) gives the value back, in the Format chosen.
    /// </summary>
    public class NullableDateTimePicker : DateTimePicker
    {
        /// <summary>
        /// While true, base.Value still holds the last date, but Value hides it as null.
        /// </summary>
        private bool _isNull;
        private DateTimePickerFormat _format = DateTimePickerFormat.Long;
        private string _customFormat;
        private string _nullValue = string.Empty;
        private bool _applying;

        public NullableDateTimePicker()
        {
            base.Format = _format;
        }

        /// <summary>The text shown while the value is empty.</summary>
        public string NullValue
        {
            get { return _nullValue; }
            set
            {
                _nullValue = value ?? string.Empty;
                if (_isNull)
                    ShowNull();
            }
        }

        public new DateTimePickerFormat Format
        {
            get { return _format; }
            set
            {
                _format = value;
                // While empty, the base format must stay custom; ShowDate applies the stored value
                // later.
                if (!_isNull)
                    base.Format = value;
            }
        }

        public new string CustomFormat
        {
            get { return _customFormat; }
            set
            {
                _customFormat = value;
                if (!_isNull)
                    base.CustomFormat = value;
            }
        }

        public new DateTime? Value
        {
            get { return _isNull ? (DateTime?)null : base.Value; }
            set
            {
                if (value.HasValue)
                {
                    bool wasNull = _isNull;
                    ShowDate();
                    // Assigning an equal date raises no base event, so leaving empty with the same
                    // date raises it by hand. Example: base holds a date, Value is null and is set
                    // to that same date, so wasNull makes OnValueChanged run.
                    if (base.Value != value.Value)
                        base.Value = value.Value;
                    else if (wasNull)
                        OnValueChanged(EventArgs.Empty);
                }
                else if (!_isNull)
                {
                    ShowNull();
                    OnValueChanged(EventArgs.Empty);
                }
            }
        }

        private void ShowNull()
        {
            _isNull = true;
            _applying = true;
            try
            {
                base.Format = DateTimePickerFormat.Custom;
                // Quoted so the text prints literally; inner apostrophes are doubled to stay
                // literal. Example: NullValue none gives 'none'.
                base.CustomFormat = "'" + _nullValue.Replace("'", "''") + "'";
            }
            finally
            {
                _applying = false;
            }
        }

        private void ShowDate()
        {
            _isNull = false;
            _applying = true;
            try
            {
                base.CustomFormat = _customFormat;
                base.Format = _format;
            }
            finally
            {
                _applying = false;
            }
        }

        protected override void OnCloseUp(EventArgs e)
        {
            // Closing the drop-down on an empty picker shows its held date and reports a change,
            // even if nothing was picked.
            if (_isNull)
            {
                ShowDate();
                OnValueChanged(EventArgs.Empty);
            }
            base.OnCloseUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                Value = null;
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            if (_applying)
                return;
            // Only a focused (user-driven) change brings the date back; unfocused base changes
            // leave the picker empty.
            if (_isNull && Focused)
                ShowDate();
            base.OnValueChanged(eventargs);
        }
    }
}
