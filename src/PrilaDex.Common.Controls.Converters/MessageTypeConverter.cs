/*
 * Maps a message type to the Polish label shown in the message store list. It accepts the enum
 * itself, its number or its name.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.Common.Controls.Converters
{
    /// <summary>
    /// Shows a stored message's type (the enum or its stored name/number) as the Polish label of
    /// the message store list.
    /// </summary>
    public class MessageTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other value, including null, is passed back unchanged. Names are matched
            // ignoring case, so "warning" gives Ostrzeżenie, and a numeric string is parsed as
            // that number.
            MessageType type;
            if (value is MessageType messageType)
                type = messageType;
            else if (value is int number)
                type = (MessageType)number;
            else if (value is string text && Enum.TryParse(text, true, out MessageType parsed))
                type = parsed;
            else
                return value;

            switch (type)
            {
                case MessageType.Information: return "Informacja";
                case MessageType.Warning: return "Ostrzeżenie";
                case MessageType.Error: return "Błąd";
                case MessageType.Question: return "Pytanie";
                case MessageType.Help: return "Pomoc";
                // A number with no named member, such as 99, ends up here and is shown as its
                // digits.
                default: return type.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
