/*
 * Builds a dialog message element: a lazily wrapped, word-wrapping TextBlock that holds the text,
 * plus a separate Icon image chosen from the message type. SetMessage sends the text to the
 * TextBlock through the lazy wrapper and replaces Icon, which raises PropertyChanged so anything
 * bound to Icon can refresh. Icons are looked up as image resources by key and placed in Images
 * that all start with the same size and centering; the ChangesNotSaved case then resizes its
 * image.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PrilaDex.Common.Controls.DynamicDialogs.Common;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;

namespace PrilaDex.Common.Controls.DynamicDialogs.Definitions.Messages
{
    public class MessageDefinition : DialogElementDefinition<TextBlock>, IMessageElementDefinition
    {
        /// <summary>
        /// Built from CreateDefaultTextBlockInstance, so a subclass that overrides that method
        /// changes the TextBlock that Element returns.
        /// </summary>
        private readonly LazyElement<TextBlock> messageElement;

        private UIElement icon;
        public UIElement Icon
        {
            get => icon;
            protected set
            {
                icon = value;
                // CallerMemberName makes this raise PropertyChanged with the name "Icon".
                OnPropertyChanged();
            }
        }

        public override TextBlock Element => messageElement.Instance;


        /// <summary>
        /// The public constructor chains here so that messageElement exists before SetMessage
        /// dispatches text to it.
        /// </summary>
        protected MessageDefinition()
        {
            messageElement = LazyElement.Create(CreateDefaultTextBlockInstance);
        }

        public MessageDefinition(MessageType messageType, string message)
            : this()
        {
            SetMessage(messageType, message);
        }

        /// <summary>
        /// Returns this so that calls can be chained after construction.
        /// </summary>
        public MessageDefinition SetMessage(MessageType messageType, string message)
        {
            messageElement.Dispatch(x => x.Text = message);
            Icon = GetIcon(messageType);

            return this;
        }

        /// <summary>
        /// None gives a null Icon, Question and Information share the info icon, and any value not
        /// listed throws ArgumentOutOfRangeException.
        /// </summary>
        protected static Image GetIcon(MessageType type)
        {
            switch (type)
            {
                case MessageType.None:
                    return null;
                case MessageType.Error:
                    return IconDefinition.GetIcon("ErrorIcon");
                case MessageType.Warning:
                    return IconDefinition.GetIcon("WarningIcon");
                case MessageType.Question:
                case MessageType.Information:
                    return IconDefinition.GetIcon("InfoIcon");
                case MessageType.ChangesNotSaved:
                    // The image starts at the default 80 by 80 and shrinks to 60 by 60; with a 15
                    // margin on each side it takes up 90 by 90.
                    var toReturn = IconDefinition.GetIcon("TrashIcon2");
                    toReturn.Width = 60;
                    toReturn.Height = 60;
                    toReturn.Margin = new Thickness(15);
                    return toReturn;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, "Invalid dialog message type");
            }
        }

        private class IconDefinition
        {
            public static Image TryGetIcon(string resourceKey)
            {
                return GetDefaultImageInstnace(ResourceHelper.TryFindResource<ImageSource>(resourceKey));
            }

            public static Image GetIcon(string resourceKey)
            {
                return GetDefaultImageInstnace(ResourceHelper.FindResource<ImageSource>(resourceKey));
            }

            /// <summary>
            /// Every icon starts at 80 by 80, centered on both axes.
            /// </summary>
            private static Image GetDefaultImageInstnace(ImageSource icon)
            {
                return new Image()
                {
                    Width = 80,
                    Height = 80,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Source = icon
                };
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The text starts empty until SetMessage replaces it.
        /// </summary>
        protected virtual TextBlock CreateDefaultTextBlockInstance()
        {
            return new TextBlock()
            {
                Text = "",
                Margin = new Thickness(0, 0, 20, 0),
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = System.Windows.TextAlignment.Left,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center
            };
        }


    }
}
