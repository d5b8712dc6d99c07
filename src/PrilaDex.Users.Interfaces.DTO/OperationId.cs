/*
 * An operation id that compares equal to another regardless of letter case.
 */
namespace PrilaDex.Users.Interfaces.DTO
{
    /// <summary>
    /// The identifier of a permission-checked operation ("HMF2254", a GUID ...).
    /// </summary>
    public class OperationId
    {
        public OperationId(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public override bool Equals(object obj) => obj is OperationId other && string.Equals(Id, other.Id, System.StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Upper-casing matches the case-insensitive Equals, so "hmf2254" and "HMF2254" hash alike;
        /// a null id hashes to 0.
        /// </summary>
        public override int GetHashCode() => Id == null ? 0 : Id.ToUpperInvariant().GetHashCode();

        public override string ToString() => Id;
    }
}
