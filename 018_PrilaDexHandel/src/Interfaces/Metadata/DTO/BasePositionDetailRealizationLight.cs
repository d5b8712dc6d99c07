namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    #region Namespace Imports
    using System;
    using PrilaDex.Common.Metadata.API.Services;
    #endregion

    /// <summary>
    /// Complex type <b>BasePositionDetailRealizationLight</b>.
    /// </summary>
    public class BasePositionDetailRealizationLight : LightDataRow
    {
        #region Public Properties

        /// <summary>
        /// Id.
        /// </summary>
        /// <value>Numer identyfikacyjny rekordu realizacji.</value>
        public int Id { get; set; }

        /// <summary>
        /// Quantity.
        /// </summary>
        /// <value>Ilość indywidualna.</value>
        public decimal Quantity { get; set; }

        /// <summary>
        /// DocumentDate.
        /// </summary>
        /// <value>Data dokumentu zakupu.</value>
        public DateTime DocumentDate { get; set; }

        /// <summary>
        /// DocumentNumber.
        /// </summary>
        /// <value>Numer dokumentu zakupu.</value>
        public string DocumentNumber { get; set; }

        #endregion
        #region Public static Properties

        /// <summary>
        /// Static props.
        /// </summary>
        /// <value>Static props</value>
        public new static string[] Props
        {
            // This returns the shared array, not a copy. The four names follow declaration order
            // and match the element names of BasePositionDetailRealization, so a rename on either
            // side has to be repeated in this list.
            get { return LocalProps; }
        }

        #endregion

        /// <summary>
        /// Static props.
        /// </summary>
        protected new static readonly string[] LocalProps = new string[] { "Id", "Quantity", "DocumentDate", "DocumentNumber" };
    }
}
