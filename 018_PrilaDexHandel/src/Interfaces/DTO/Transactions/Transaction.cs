/*
 * A transaction id together with its OwnerId and OwnerBase numbers.
 */
namespace PrilaDex.Handel.Interfaces.DTO.Transactions
{
    public class Transaction
    {
        public int Id { get; set; }
        public int OwnerId { get; set; }
        public int OwnerBase { get; set; }
    }
}
