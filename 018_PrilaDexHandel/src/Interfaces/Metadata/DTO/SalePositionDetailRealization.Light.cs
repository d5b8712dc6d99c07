namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    using System;
    using PrilaDex.Common.Metadata.API.Services;

    /// <summary>
    /// Reprezentuje wiersz pozycji za pomocą którego zrealizowano pozycję sprzedaży
    /// </summary>
    public class SalePositionDetailRealizationLight : LightDataRow
    {
        /// <summary>
        /// Właściwości listy
        /// </summary>
        /// <returns>Owrapowana właściwość</returns>
        public new static string[] Props
        {
            // Props hides the base list with this class's LocalProps, so it names only these four
            // properties.
            get { return SalePositionDetailRealizationLight.LocalProps; }
        }

        /// <summary>
        /// Unikalny numer wiersza
        /// </summary>
        /// <returns>Identyfikator obiektu</returns>
        public int Id { get; set; }

        /// <summary>
        /// Ilość użyta do realizacji
        /// </summary>
        /// <returns>Owrapowana właściwość</returns>
        public decimal Quantity { get; set; }

        /// <summary>
        /// Data dokumentu zawierającego pozycję sprzedaży
        /// </summary>
        /// <returns>Opakowana właściwość</returns>
        public DateTime DocumentDate { get; set; }

        /// <summary>
        /// Numer dokumentu zawierającego pozycję sprzedaży
        /// </summary>
        /// <returns>Opakowana właściwość</returns>
        public string DocumentNumber { get; set; }

        /// <summary>
        /// Właściwości listy lokalne
        /// </summary>
        /// <returns>Właściwości</returns>
        protected static readonly new string[] LocalProps = new string[] { "Id", "Quantity", "DocumentDate", "DocumentNumber" };
    }
}
