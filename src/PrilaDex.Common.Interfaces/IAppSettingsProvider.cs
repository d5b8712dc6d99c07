namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The settings of the program's configuration file.
    /// </summary>
    public interface IAppSettingsProvider
    {
        bool UseDataMetadataXMLPreview { get; }

        /// <summary>The value of the key converted to T; default(T) when it is missing.</summary>
        T Get<T>(string key);
    }
}
