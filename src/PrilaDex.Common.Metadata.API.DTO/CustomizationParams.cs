namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>Customization switches of a company: whether the design mode may be used and whether customization code runs under the debugger.</summary>
    public class CustomizationParams
    {
        public bool IsDesignModeAvailable { get; set; }

        public bool IsDebugMode { get; set; }
    }
}
