/*
 * Immutable record of one delivery: id, name, quantity and number, all set once in the
 * constructor.
 */
using System;

namespace PrilaDex.Manufacturing.Integration.Utils.Result.DocumentsResultsInfo
{
    public class DeliveryInfo
    {
        public int Id { get; }
        public string Name { get; }
        /// <summary>
        /// A double here, while the position and document classes use decimal.
        /// </summary>
        public Double Quantity { get; }
        public int Number { get; }

        public DeliveryInfo(int id, string name, Double quantity, int number)
        {
            Id = id;
            Name = name;
            Quantity = quantity;
            Number = number;
        }
    }
}
