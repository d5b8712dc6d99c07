namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>The backup file that a new company is restored from.</summary>
    public class BackupDataModel
    {
        public string CopyName { get; set; }
    }
}
