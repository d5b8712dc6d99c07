namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    #region Namespace Imports
    using System;
    using PrilaDex.Common.Metadata.API.Services;
    #endregion

    /// <summary>
    /// Complex type <b>SplitDeliveryLight</b>.
    /// </summary>
    public class SplitDeliveryLight : LightDataRow
    {
        #region Public Properties

        /// <summary>
        /// Quantity.
        /// </summary>
        /// <value>Quantiy</value>
        public decimal Quantity { get; set; }

        /// <summary>
        /// DeliveryTemplate.
        /// </summary>
        /// <value>Type of template</value>
        public string DeliveryTemplate { get; set; }

        /// <summary>
        /// NewDeliveryCount.
        /// </summary>
        /// <value>Delivery count</value>
        public int NewDeliveryCount { get; set; }

        /// <summary>
        /// FirstNumberForNewDeliviery.
        /// </summary>
        /// <value>First number</value>
        public int FirstNumberForNewDeliviery { get; set; }

        /// <summary>
        /// IsUniqueCheck.
        /// </summary>
        /// <value>Is unique check</value>
        public bool IsUniqueCheck { get; set; }

        /// <summary>
        /// UnitOfMeasure.
        /// </summary>
        /// <value>Unit of measure</value>
        public string UnitOfMeasure { get; set; }

        /// <summary>
        /// ProductId.
        /// </summary>
        /// <value>Product Id</value>
        public int ProductId { get; set; }

        /// <summary>
        /// Number.
        /// </summary>
        /// <value>Number</value>
        public int Number { get; set; }

        #endregion
        #region Public static Properties

        /// <summary>
        /// Static props.
        /// </summary>
        /// <value>Static props</value>
        public new static string[] Props
        {
            // This returns the shared array, not a copy. The eight names follow declaration order
            // and match SplitDelivery's properties. DeliveryTemplate is listed as a plain string
            // even though SplitDelivery wraps it in a dictionary wrapper.
            // FirstNumberForNewDeliviery must be spelt exactly as the property is.
            get { return LocalProps; }
        }

        #endregion

        /// <summary>
        /// Static props.
        /// </summary>
        protected new static readonly string[] LocalProps = new string[] { "Quantity", "DeliveryTemplate", "NewDeliveryCount", "FirstNumberForNewDeliviery", "IsUniqueCheck", "UnitOfMeasure", "ProductId", "Number" };
    }
}
