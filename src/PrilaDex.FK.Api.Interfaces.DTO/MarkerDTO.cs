namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>A marker (of contractors, documents, registers or settlements): id, name, whether it is active.</summary>
    public class MarkerDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
    }
}
