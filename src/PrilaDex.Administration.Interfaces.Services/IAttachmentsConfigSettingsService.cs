namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// The settings of the attachments store: its address and the key that encrypts the files.
    /// </summary>
    public interface IAttachmentsConfigSettingsService
    {
        string GetAttachmentsUri();

        void SetAttachmentsUri(string value);

        byte[] GetAttachmentsSymmetricKey();

        void SetAttachmentsSymmetricKey(byte[] value);
    }
}
