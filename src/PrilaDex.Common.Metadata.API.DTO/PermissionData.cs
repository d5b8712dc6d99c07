namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>Whether the current user has the permission of the given id.</summary>
    public class PermissionData
    {
        public string Id { get; set; }

        public bool Access { get; set; }
    }
}
