namespace PrilaDex.Administration.Interfaces
{
    public interface IBackupData
    {
    }
}
