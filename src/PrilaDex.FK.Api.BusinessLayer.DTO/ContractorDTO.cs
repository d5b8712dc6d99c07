namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>A contractor of the FK contractors' register.</summary>
    public class ContractorDTO
    {
        public int Id { get; set; }
        /// <summary>The contractor's position in the register (what documents refer to).</summary>
        public int Position { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public string Nip { get; set; }
    }
}
