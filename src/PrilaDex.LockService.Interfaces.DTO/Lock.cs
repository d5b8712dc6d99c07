using PrilaDex.LockService.Interfaces.Enums;

namespace PrilaDex.LockService.Interfaces.DTO
{
    /// <summary>
    /// A lock on a resource: its id and mode.
    /// </summary>
    public class Lock
    {
        public string ResourceId { get; set; }

        public LockMode LockMode { get; set; }
    }
}
