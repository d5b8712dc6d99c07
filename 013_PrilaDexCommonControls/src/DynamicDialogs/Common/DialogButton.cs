/*
 * Describes one dialog button as a preset with label text, primary and default flags, a
 * close-after-click flag and an optional click handler, and turns it into a ButtonDefinition for
 * display. Each static preset property builds a fresh instance through the private constructor,
 * and the fluent setters then adjust that instance before it goes to a builder.
 * GenerateButtonDefinition copies the label and flags at the moment it is called, while the click
 * handler is looked up only when the button is clicked.
 */
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Buttons;
using PrilaDex.Common.Interfaces;
using System;

namespace PrilaDex.Common.Controls.DynamicDialogs.Common
{
    public class DialogButton : IDialogButton
    {
        public enum Type
        {
            OK,
            Cancel,
            Break,
            Yes,
            No,
            HelpOnline,
            Skip,
            SkipAll,
            CopyToClipboard
        }

        public string Text { get; private set; }

        public bool IsPrimary { get; private set; }

        public bool IsDefault { get; private set; }

        public bool CloseAfterClick { get; private set; }

        public DialogButton.Type ButtonType { get; }

        private Action<IDialogButton> action;

        /// <summary>
        /// Each read constructs a new instance, so chained setters on one OK button never change a
        /// later DialogButton.OK.
        /// </summary>
        public static DialogButton OK
        {
            get { return new DialogButton(Type.OK, "OK", true, true, true); }
        }

        public static DialogButton Cancel
        {
            get { return new DialogButton(Type.Cancel, "Anuluj", false, false, true); }
        }
        
        public static DialogButton Break
        {
            get { return new DialogButton(Type.Break, "Przerwij", true, true, true); }
        }

        public static DialogButton Yes
        {
            get { return new DialogButton(Type.Yes, "Tak", true, false, true); }
        }

        public static DialogButton No
        {
            get { return new DialogButton(Type.No, "Nie", false, true, true); }
        }

        public static DialogButton HelpOnline
        {
            get { return new DialogButton(Type.HelpOnline, "Pomoc online", false, false, false); }
        }

        public static DialogButton Skip
        {
            get { return new DialogButton(Type.Skip, "Pomiń", true, false, true); }
        }

        public static DialogButton SkipAll
        {
            get { return new DialogButton(Type.SkipAll, "Pomiń wszystkie", false, false, true); }
        }

        public static DialogButton CopyToClipboard
        {
            get { return new DialogButton(Type.CopyToClipboard, "Skopiuj do schowka", false, false, false); }
        }

        /// <summary>
        /// Private, so instances come only from the presets; ButtonType is fixed here while the
        /// other values stay changeable through the setters.
        /// </summary>
        private DialogButton(DialogButton.Type buttonType, string text, bool isPrimary, bool isDefault, bool closeAfterClick)
        {
            ButtonType = buttonType;
            Text = text;
            IsPrimary = isPrimary;
            IsDefault = isDefault;
            CloseAfterClick = closeAfterClick;
        }

        public DialogButton SetText(string text)
        {
            Text = text;
            return this;
        }

        public DialogButton SetPrimary(bool isPrimary = true)
        {
            IsPrimary = isPrimary;
            return this;
        }

        public DialogButton SetDefault(bool isDefault = true)
        {
            IsDefault = isDefault;
            return this;
        }

        public DialogButton SetCloseAfterClick(bool closeAfterClick = true)
        {
            CloseAfterClick = closeAfterClick;
            return this;
        }

        /// <summary>
        /// Keeps one handler; a second call replaces the first, and null leaves clicks with no
        /// handler.
        /// </summary>
        public DialogButton OnClick(Action<IDialogButton> action)
        {
            this.action = action;
            return this;
        }

        /// <summary>
        /// Text, IsDefault, IsPrimary and CloseAfterClick are copied now, so setters called
        /// afterwards do not reach this definition; the action field is read on each click instead.
        /// </summary>
        internal ButtonDefinition GenerateButtonDefinition()
        {
            var definition = new ButtonDefinition(Text);

            return definition
                .SetDefault(IsDefault)
                .SetStyle(IsPrimary ? DialogButtonStyle.Primary : DialogButtonStyle.Secondary)
                .CloseAfterClick(CloseAfterClick)
                .OnClick(x =>
                {
                    // Returning a value makes the lambda bind to the Func overload of OnClick, so
                    // this DialogButton becomes the click result that the definition reports.
                    action?.Invoke(this);
                    return this;
                });
        }
    }
}
