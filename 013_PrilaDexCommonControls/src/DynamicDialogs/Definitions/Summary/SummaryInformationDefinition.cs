/*
 * Shows one summary row as an icon and wrapped text in a two-column grid. The text block, the
 * image and the grid are each built lazily, and the grid factory pulls in the other two, so
 * reading Element builds all three. SetInformation queues the text and the icon source on their
 * dispatchers; the icon is found by mapping the message type to a resource key and looking that
 * key up through ResourceHelper.
 */
using PrilaDex.Common.Controls.DynamicDialogs.Common;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PrilaDex.Common.Controls.DynamicDialogs.Definitions.Summary
{
    public class SummaryInformationDefinition : DialogElementDefinition<Grid>
    {
        private readonly LazyElement<TextBlock> informationElement;
        private readonly LazyElement<Image> iconElement;
        private readonly LazyElement<Grid> gridElement;

        public override Grid Element => gridElement.Instance;

        protected SummaryInformationDefinition()
        {
            informationElement = LazyElement.Create(CreateDefaultTextInformationInstance);
            iconElement = LazyElement.Create(CreateDefaulImageInstance);
            gridElement = LazyElement.Create(() => CreateDefaultGridInstance(informationElement.Instance, iconElement.Instance));
        }

        public SummaryInformationDefinition(MessageType type, string information) : this()
        {
            // SetInformation goes through Dispatch, which builds the text block and image here, on
            // the constructing thread; the grid waits until Element is read.
            SetInformation(type, information);
        }

        public SummaryInformationDefinition(SummaryInformation summaryInformation) : this()
        {
            SetInformation(summaryInformation);
        }

        public SummaryInformationDefinition SetInformation(MessageType type, string information)
        {
            informationElement.Dispatch(x => x.Text = information);
            // GetImageSource runs inside the queued action, so an unknown MessageType throws on
            // the dispatcher rather than from this call.
            iconElement.Dispatch(x => x.Source = GetImageSource(type));
            return this;
        }

        public SummaryInformationDefinition SetInformation(SummaryInformation summaryInformation)
        {
            if (summaryInformation == null)
            {
                throw new ArgumentNullException(nameof(summaryInformation));
            }

            return SetInformation(summaryInformation.Type, summaryInformation.Information);
        }

        private static string GetImageResourceKey(MessageType type)
        {
            switch (type)
            {
                case MessageType.None:
                    // None gives no key, so no icon resource is named.
                    return null;
                case MessageType.Error:
                    return "NewErrorIcon";
                case MessageType.Help:
                    return "NewHelpIcon";
                case MessageType.Warning:
                    return "NewAlertIcon";
                case MessageType.Information:
                    return "NewInfoIcon";
                default:
                    // Any value not listed above is rejected here.
                    throw new ArgumentOutOfRangeException(nameof(type), type, "Invalid dialog message type");
            }
        }

        private static ImageSource GetImageSource(MessageType type)
        {
            return ResourceHelper.TryFindResource<ImageSource>(GetImageResourceKey(type));
        }

        protected virtual Image CreateDefaulImageInstance()
        {
            // 20 by 20 pixels, which fits inside the 30-pixel first column of the grid.
            var image = new Image
            {
                Width = 20,
                Height = 20,
            };

            return image;
        }

        protected virtual TextBlock CreateDefaultTextInformationInstance()
        {
            return new TextBlock
            {
                Text = "",
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = System.Windows.TextAlignment.Left,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(20, 0, 10, 0)
            };
        }

        protected virtual Grid CreateDefaultGridInstance(TextBlock information, Image icon)
        {
            var grid = new Grid
            {
                MaxWidth = 600
            };

            // Column 0 is a fixed 30 pixels for the icon and column 1 takes the remaining width;
            // with MaxWidth 600 the text column is at most 570 pixels, and the text's 20 and 10
            // pixel margins leave 540 for the text itself.
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(30d, GridUnitType.Pixel)
            });

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1d, GridUnitType.Star)
            });

            icon.SetValue(Grid.ColumnProperty, 0);
            information.SetValue(Grid.ColumnProperty, 1);

            grid.Children.Add(icon);
            grid.Children.Add(information);

            return grid;
        }
    }
}
