/*
 * Write-only progress state: a busy flag and a status text.
 */
namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IProgressIndicator
    {
        bool InProgress { set; }

        string ProgressStatus { set; }
    }
}
