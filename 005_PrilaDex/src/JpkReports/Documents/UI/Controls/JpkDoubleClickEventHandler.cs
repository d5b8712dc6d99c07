namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    using PrilaDex.JPK.ApplicationLayer.Domain;
    /// <summary>
    /// Delegat obsługi podwójnego kliknięcia raportu JPK.
    /// </summary>
    /// <param name="sender">Źródło zdarzenia.</param>
    /// <param name="jpk">Kliknięty raport JPK.</param>
    public delegate void JpkDoubleClickDelegate(object sender, JpkReportRecord jpk);
}
