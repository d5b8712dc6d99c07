/*
 * Plain data holder with no logic. IsActive starts false and the strings start null until set.
 */
namespace PrilaDex.Handel.Core.Interfaces.DTO.Contractors
{
    /// <summary>
    /// DTO dla województw
    /// </summary>
    public class Province
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }
}
