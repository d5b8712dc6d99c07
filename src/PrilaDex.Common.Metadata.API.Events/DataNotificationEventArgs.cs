namespace PrilaDex.Common.Metadata.API.Events
{
    /// <summary>A change of the data of a data name, sent to the forms that show it.</summary>
    public class DataNotificationEventArgs : DataChangedEventArgs
    {
        public string DataName { get; set; }

        public string RelatedDataName { get; set; }

        /// <summary>The database table whose change this is, when the change comes from the database.</summary>
        public string TableName { get; set; }

        public object RelatedData { get; set; }
    }

    public delegate void DataNotificationHandler(DataNotificationEventArgs e);
}
