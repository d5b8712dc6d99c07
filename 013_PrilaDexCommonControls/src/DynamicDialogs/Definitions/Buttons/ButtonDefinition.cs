/*
 * Describes one dialog button whose WPF Button is built lazily and whose properties are changed by
 * queuing actions on that button's dispatcher. A click runs the stored handler on the dispatcher
 * and reports its result, together with the close-after-click flag, through OnActionStateChanged.
 * Dispose detaches the click handler if the button was ever built.
 */
using PrilaDex.Common.Controls.DynamicDialogs.Common;
using PrilaDex.Common.Styles.Generic.Commons;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls.DynamicDialogs.Definitions.Buttons
{
    public class ButtonDefinition : ActionElementDefinition<Button>
    {
        /// <summary>
        /// Holds either the Action or the Func overload's delegate; DynamicInvoke makes the Action
        /// form give a null result.
        /// </summary>
        private Delegate onClick;
        private bool closeAfterClick;
        private readonly LazyElement<Button> buttonElement;

        public override Button Element => buttonElement.Instance;

        protected ButtonDefinition()
        {
            buttonElement = LazyElement.Create(CreateDefaultButtonInstance);
        }

        public ButtonDefinition(string text) : this()
        {
            // Because Dispatch reads the lazy instance, this call already builds the Button on the
            // constructing thread.
            SetText(text);
        }

        public ButtonDefinition OnClick(Action<ButtonDefinition> clickAction)
        {
            onClick = clickAction;
            return this;
        }

        public ButtonDefinition OnClick(Func<ButtonDefinition, object> clickResult)
        {
            onClick = clickResult;
            return this;
        }

        public ButtonDefinition SetDisabled(bool isDisabled = true)
        {
            buttonElement.Dispatch(x => x.IsEnabled = !isDisabled);
            return this;
        }

        public ButtonDefinition SetCancel(bool isCancel = true)
        {
            buttonElement.Dispatch(x => x.IsCancel = isCancel);
            return this;
        }

        public ButtonDefinition SetDefault(bool isDefault = true)
        {
            buttonElement.Dispatch(x => x.IsDefault = isDefault);
            return this;
        }

        public ButtonDefinition SetText(string text)
        {
            buttonElement.Dispatch(x => x.Content = text);
            return this;
        }

        public ButtonDefinition CloseAfterClick(bool closeAfterClick = true)
        {
            // Stored as a plain field rather than dispatched, and read when a click is handled, so
            // a change made before the click still applies.
            this.closeAfterClick = closeAfterClick;
            return this;
        }
        
        public ButtonDefinition SetStyle(DialogButtonStyle style = DialogButtonStyle.Secondary)
        {
            // A resource reference rather than a fixed style, so the style follows later changes
            // to the resource; Primary looks up the key Button.Primary.Small.
            buttonElement.Dispatch(x => x.SetResourceReference(FrameworkElement.StyleProperty, GetStyleReferenceName(style)));
            return this;
        }

        private static string GetStyleReferenceName(DialogButtonStyle style)
        {
            return $"Button.{style}.Small";
        }

        protected virtual Button CreateDefaultButtonInstance()
        {
            var button = new Button
            {
                Content = "Button",
                IsCancel = false,
                IsDefault = false,
                IsEnabled = true
            };

            // The handler is attached once, when the Button is built, and removed in Dispose.
            button.Click += Button_Click;
            button.SetResourceReference(FrameworkElement.StyleProperty, GetStyleReferenceName(DialogButtonStyle.Secondary));

            return button;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button button)) return;

            // Running the handler through BeginInvoke lets the click event finish before the
            // handler and the state report run.
            button.Dispatcher.BeginInvoke(() =>
            {
                var result = onClick?.DynamicInvoke(this);
                OnActionStateChanged(result, closeAfterClick, "OnClick");
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Checking IsCreated keeps disposal from building a Button that was never used.
                if (buttonElement?.IsCreated ?? false)
                {
                    try
                    {
                        buttonElement.Instance.Click -= Button_Click;
                    }
                    catch
                    {
                    }
                }
            }

            base.Dispose(disposing);
        }
    }
}
