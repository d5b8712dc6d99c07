/*
 * Supplies a grid with a queryable message list taken from an injected message store, plus fixed
 * column descriptions: a hidden Id, a message type shown through a converter, the creation date
 * rendered as text, and the message text. DateToStringConverter is the one-way converter used for
 * the date column.
 */
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.Common.ApplicationLayer.Interfaces;
using PrilaDex.Common.Interfaces;
using System;
using System.Linq;
using System.Windows.Data;

namespace PrilaDex.Common.Controls.Sources
{
    public class MessagesListQueryableSource : IMessagesListQueryableSource
    {
        public IMessageStore MessageStore { get; private set; }

        public MessagesListQueryableSource(IMessageStore messageStore)
        {
            // The columns are built once per instance, and ColumnDescriptions is assigned nowhere
            // else.
            ColumnDescriptions = new IColumnDynamicPropertyData[] {
                new ColumnDescription
                {
                    FieldName = "Id",
                    FieldType = typeof(Int32),
                    HeaderText = "Id",
                    IsVisible = false,
                },
                new ColumnDescription
                {
                    FieldName = "MessageType",
                    FieldType = typeof(String),
                    HeaderText = "Typ",
                    ContentConverter = new Converters.MessageTypeConverter()
                },
                new ColumnDescription
                {
                    FieldName = "DateCreated",
                    FieldType = typeof(String),
                    HeaderText = "Data",
                    ContentConverter = new DateToStringConverter()
                },
                new ColumnDescription
                {
                    FieldName = "Message",
                    FieldType = typeof(String),
                    HeaderText = "Komunikat",
                },
            };

            MessageStore = messageStore;
        }

        public IQueryable Query
        {
            get
            {
                // MessagesList is read again on every get, so no query object is kept by this
                // class.
                return MessageStore.MessagesList.AsQueryable();
            }
        }

        public IColumnDynamicPropertyData[] ColumnDescriptions { get; private set; }
    }

    public class DateToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only boxed DateTime values are formatted, as year-month-day followed by 24-hour time
            // with seconds; any other value, null included, yields null.
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The date column is display-only, so converting text back to a date is rejected.
            throw new NotSupportedException();
        }
    }
}
