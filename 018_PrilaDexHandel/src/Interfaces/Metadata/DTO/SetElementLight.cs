namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    #region Namespace Imports
    using PrilaDex.Common.Metadata.API.Services;
    #endregion

    /// <summary>
    /// Complex type <b>SetElementLight</b>.
    /// </summary>
    public class SetElementLight : LightDataRow
    {
        #region Public Properties

        /// <summary>
        /// ProductId.
        /// </summary>
        /// <value>ProductId.</value>
        public int ProductId { get; set; }

        /// <summary>
        /// ProductPartId.
        /// </summary>
        /// <value>ProductPartId.</value>
        public int ProductPartId { get; set; }

        /// <summary>
        /// Name.
        /// </summary>
        /// <value>Name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Amount.
        /// </summary>
        /// <value>Amount.</value>
        public double Amount { get; set; }

        /// <summary>
        /// UnitOfMeasure.
        /// </summary>
        /// <value>UnitOfMeasure.</value>
        public string UnitOfMeasure { get; set; }

        #endregion
        #region Public static Properties

        /// <summary>
        /// Static props.
        /// </summary>
        /// <value>Static props</value>
        public new static string[] Props
        {
            // This returns the shared array itself. The names repeat this class's properties and
            // SetElement's element names in the same order. A property added here without its name
            // in this list is left out of it.
            get { return LocalProps; }
        }

        #endregion

        /// <summary>
        /// Static props.
        /// </summary>
        protected new static readonly string[] LocalProps = new string[] { "ProductId", "ProductPartId", "Name", "Amount", "UnitOfMeasure" };
    }
}
