/*
 * Shows a modal message box built on a DevExpress window. Show fills in the message and title,
 * adds a preset set of buttons, styles them, picks an icon, and then blocks in ShowDialog until
 * the window closes. Each button's click handler stores that button's ClickResult in Result and
 * closes the window. Show then returns that value, or the caller's default when the window is
 * closed some other way. The owner is either a WPF window, which WPF centres the dialog on, or a
 * native window handle from the provider. In the second case the dialog centres itself over that
 * window once its own handle exists.
 */
using DevExpress.Xpf.Core;
using PrilaDex.App.Interfaces.Navigation;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Wpf.Extensions;
using PrilaDex.Common.Wpf.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PrilaDex.Common.Controls.Dialog
{
    public partial class DialogBox : DXWindow
    {
        /// <summary>
        /// Only the provider constructor sets this; with the other constructors it stays
        /// IntPtr.Zero.
        /// </summary>
        public IntPtr Win32OwnerWindowHandle { get; }

        public string Message
        {
            get { return MessageBlock.Text; }
            set { MessageBlock.Text = value; }
        }

        public DialogBox(IMainWindowHandleProvider mainWindowHandleProvider) : this()
        {
            IntPtr win32OwnerWindowHandle = mainWindowHandleProvider.GetMainWindowHandle();
            Win32OwnerWindowHandle = win32OwnerWindowHandle;
            // Makes the native window the owner through the interop helper, so the dialog is owned
            // by a window that is not a WPF Window.
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this)
            {
                Owner = Win32OwnerWindowHandle
            };
            // Manual placement, because OnSourceInitialized positions the window itself from the
            // owner's rectangle.
            WindowStartupLocation = WindowStartupLocation.Manual;
            SourceInitialized += OnSourceInitialized;
        }

        public DialogBox(Window parent) : this()
        {
            Owner = parent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// Holds a boxed MessageResult; Show replaces it with the default before display, and a
        /// button click replaces it again.
        /// </summary>
        public object Result { get; private set; } = MessageResult.None;

        public DialogBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns defaultResult when the window is closed without pressing a button, for example
        /// from the title bar; buttons are appended to the panel on each call.
        /// </summary>
        public MessageResult Show(string message, string title, PossibleResults possibleResults, MessageType type, MessageResult defaultResult)
        {
            Message = message;
            // A null or empty title becomes an empty string.
            Title = String.IsNullOrEmpty(title) ? "" : title;

            Result = defaultResult;

            // Buttons must exist before SetButtonStyles runs, because it indexes the first and
            // last child; ShowDefaultButtons either adds at least one button or throws.
            ShowDefaultButtons(possibleResults);
            // Runs after ShowDefaultButtons, so these styles replace the primary style that
            // SetDefaultButton assigned; for AIR, Abort ends up primary, Retry secondary and
            // Ignore tertiary.
            SetButtonStyles();

            SetIcon(type);
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowDialog();

            return (MessageResult)Result;
        }

        /// <summary>
        /// Maps each preset to its buttons in display order and marks which one Enter activates
        /// (IsDefault) and which one Escape activates (IsCancel); both markings are matched by
        /// Name, because each DialogDefaultButtons access creates a new button.
        /// </summary>
        private void ShowDefaultButtons(PossibleResults possibleResults)
        {
            switch (possibleResults)
            {
                case PossibleResults.O:
                    AddButtons(DialogDefaultButtons.OkButton);
                    SetDefaultButton(DialogDefaultButtons.OkButton.Name);
                    // With OK as the only button, it is both default and cancel, so Enter and
                    // Escape both return OK.
                    SetCancelButton(DialogDefaultButtons.OkButton.Name);
                    break;
                case PossibleResults.OC:
                    AddButtons(DialogDefaultButtons.OkButton, DialogDefaultButtons.CancelButton);
                    SetDefaultButton(DialogDefaultButtons.OkButton.Name);
                    SetCancelButton(DialogDefaultButtons.CancelButton.Name);
                    break;
                case PossibleResults.AIR:
                    AddButtons(DialogDefaultButtons.AbortButton, DialogDefaultButtons.RetryButton, DialogDefaultButtons.IgnoreButton);
                    SetDefaultButton(DialogDefaultButtons.AbortButton.Name);
                    SetCancelButton(DialogDefaultButtons.IgnoreButton.Name);
                    break;
                case PossibleResults.YNC:
                    AddButtons(DialogDefaultButtons.YesButton, DialogDefaultButtons.NoButton, DialogDefaultButtons.CancelButton);
                    SetDefaultButton(DialogDefaultButtons.YesButton.Name);
                    SetCancelButton(DialogDefaultButtons.CancelButton.Name);
                    break;
                case PossibleResults.YN:
                    AddButtons(DialogDefaultButtons.YesButton, DialogDefaultButtons.NoButton);
                    SetDefaultButton(DialogDefaultButtons.YesButton.Name);
                    SetCancelButton(DialogDefaultButtons.NoButton.Name);
                    break;
                case PossibleResults.RC:
                    AddButtons(DialogDefaultButtons.RetryButton, DialogDefaultButtons.CancelButton);
                    SetDefaultButton(DialogDefaultButtons.RetryButton.Name);
                    SetCancelButton(DialogDefaultButtons.CancelButton.Name);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(possibleResults), possibleResults, "Undefined default buttons configuration");
            }
        }

        /// <summary>
        /// Marks only the first button whose Name matches; if none matches, nothing changes.
        /// </summary>
        private void SetDefaultButton(string defaultButtonName)
        {
            foreach (Button button in Buttons.Children.OfType<Button>())
            {
                if (button.Name.Equals(defaultButtonName))
                {
                    button.IsDefault = true;
                    button.SetResourceReference(StyleProperty, "Button.Primary.Small");
                    return;
                }
            }
        }

        private void SetCancelButton(string cancelButtonName)
        {
            foreach (Button button in Buttons.Children.OfType<Button>())
            {
                if (button.Name.Equals(cancelButtonName))
                {
                    button.IsCancel = true;
                    return;
                }
            }
        }

        private void SetButtonStyles()
        {
            // Ustawia style przycisków na dialogu

            int lastPosition = Buttons.Children.Count - 1;

            // Wszystkie traktuje jako przyciski drugorzędne
            foreach (object child in Buttons.Children)
            {
                if (child is Button button) button.SetResourceReference(StyleProperty, "Button.Secondary.Small");
            }

            // Ostatni z przycisków traktuje jako tertiary
            if (Buttons.Children[lastPosition] is Button lastButton)
            {
                lastButton.SetResourceReference(StyleProperty, "Button.Tertiary.Small");
            }

            // Pierwszy  jest zawsze traktowany jak primary
            if (Buttons.Children[0] is Button firstButton)
            {
                firstButton.SetResourceReference(StyleProperty, "Button.Primary.Small");
            }
        }

        /// <summary>
        /// Replaces captions by position; the list must have exactly one entry per button or an
        /// ArgumentException is thrown.
        /// </summary>
        private void SetButtonsCustomText(IList<string> buttonsCustomText)
        {
            List<Button> buttons = Buttons.Children.OfType<Button>().ToList();

            if (buttonsCustomText.Count != buttons.Count)
            {
                throw new ArgumentException("Number of buttons custom text does not match number of buttons");
            }

            for (int i = 0; i < buttons.Count(); i++)
            {
                buttons[i].Content = buttonsCustomText[i];
            }
        }

        /// <summary>
        /// Each click handler captures its own button, so the stored result is that button's
        /// ClickResult, set before the window closes.
        /// </summary>
        private void AddButtons(params DialogButton[] buttons)
        {
            foreach (DialogButton button in buttons)
            {
                button.Click += (object sender, System.Windows.RoutedEventArgs args) =>
                {
                    Result = button.ClickResult;
                    Close();
                };
                Buttons.Children.Add(button);
            }
        }

        /// <summary>
        /// NoIcon collapses the image and leaves Source null; the other types look up a
        /// DrawingImage resource, which is also null if its key is not found.
        /// </summary>
        private void SetIcon(MessageType messageType)
        {
            DrawingImage iconImage = null;
            switch (messageType)
            {
                case MessageType.NoIcon:
                    Icon.Visibility = Visibility.Collapsed;
                    break;
                case MessageType.Error:
                    iconImage = GetIconImageFromResources("NewErrorIcon");
                    break;
                case MessageType.Question:
                    iconImage = GetIconImageFromResources("NewHelpIcon");
                    break;
                case MessageType.Warning:
                    iconImage = GetIconImageFromResources("NewAlertIcon");
                    break;
                case MessageType.Information:
                    iconImage = GetIconImageFromResources("NewInfoIcon");
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(messageType), messageType, "Invalid dialog message type");
            }

            Icon.Source = iconImage;
        }

        /// <summary>
        /// TryFindResource searches from this window up through the application resources and
        /// returns null on a miss instead of throwing; a found image is frozen, which makes it
        /// read-only.
        /// </summary>
        private DrawingImage GetIconImageFromResources(string resourceKey)
        {
            DrawingImage drawingImage = this.TryFindResource(resourceKey) as DrawingImage;

            if (drawingImage == null)
            {
                Console.WriteLine($"{nameof(DialogBox)}: icon's resource key \"{resourceKey}\" not found. Icon not loaded");
            }

            drawingImage?.Freeze();

            return drawingImage;
        }

        /// <summary>
        /// Runs once the native window exists: reads the owner's rectangle from its handle, centres
        /// the dialog on it, then detaches itself.
        /// </summary>
        private void OnSourceInitialized(object sender, EventArgs e)
        {
            Rectangle rect = WindowHelper.GetWindowSizeAndLocation(Win32OwnerWindowHandle);
            this.Center(rect.Location, rect.Size);

            SourceInitialized -= OnSourceInitialized;
        }
    }
}
