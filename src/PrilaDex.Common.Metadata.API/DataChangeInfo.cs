namespace PrilaDex.Common.Metadata.API
{
    /// <summary>A change of a record made through the metadata engine, published to the other modules.</summary>
    public class DataChangeInfo
    {
        /// <summary>The data path of the record kind, e.g. "/Contractor".</summary>
        public string DataName { get; set; }

        /// <summary>"Create", "Update" or "Delete".</summary>
        public string Type { get; set; }

        public int RecId { get; set; }
    }
}
