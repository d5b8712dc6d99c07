namespace PrilaDex.DocumentsSystem.Services.Pooh
{
    using Symfonia.Common.Defs;
    #region UploadResultDTO

    /// <summary>
    /// DTO do przechowywania wyników działu uploada
    /// </summary>
    internal class UploadResultDTO
    {
        /// <summary>
        /// Pobiera czy zakończono upload sukcemem lub niepowoedniem
        /// </summary>
        private bool IsUploadFinished { get; set; }

        /// <summary>
        /// pobiera czy upload anulowano
        /// </summary>
        private bool IsUploadCanceled { get; set; }

        /// <summary>
        /// Pobiera informację o błędzie jaki miał podczas uploadu
        /// </summary>
        private IResult Result { get; set; }
    }
    #endregion
}
