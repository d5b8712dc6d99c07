namespace PrilaDex.Common.Metadata.API.Events
{
    /// <summary>A change of the data of a data name, sent to the forms that show it.</summary>
    public class DataNotificationEventArgs : DataChangedEventArgs
    {
        public string DataName { get; set; }

        public string RelatedDataName { get; set; }

        public object RelatedData { get; set; }
    }

    public delegate void DataNotificationHandler(DataNotificationEventArgs e);
}
