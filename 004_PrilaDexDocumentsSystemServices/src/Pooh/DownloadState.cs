/*
 * Holds the progress and finish callbacks of a download; both can be set at any time.
 */
namespace PrilaDex.DocumentsSystem.Services.Pooh
{
    // Opis operacji
    public class DownloadState
    {
        public ProgresChangedAction DownloadProgresChangedAction { get; set; }
        public FinishAction<Symfonia.Common.Defs.IResult> DownloadFinishAction { get; set; }
    }
}
