using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.Administration.ApplicationLayer
{
    /// <summary>
    /// The attachments store's settings of the company (its address and the key that encrypts the
    /// files), kept in the company database's configuration (FConfigDB) as BackupSettingsService keeps
    /// the backup's.
    /// </summary>
    public class AttachmentsConfigSettingsService : Administration.Interfaces.Services.IAttachmentsConfigSettingsService
    {
        private const string AttachmentsUriSettingsId = "AttachmentsUriSettings";

        private const string AttachmentsSymmetricKeySettingsId = "AttachmentsSymmetricKeySettings";

        public string GetAttachmentsUri() => GetConfigValue<string>(AttachmentsUriSettingsId);

        public void SetAttachmentsUri(string value) => SetConfigValue(AttachmentsUriSettingsId, value);

        public byte[] GetAttachmentsSymmetricKey() => GetConfigValue<byte[]>(AttachmentsSymmetricKeySettingsId);

        public void SetAttachmentsSymmetricKey(byte[] value) => SetConfigValue(AttachmentsSymmetricKeySettingsId, value);

        private static T GetConfigValue<T>(string key)
        {
            SCTUtility.Verify(FConfigDB.LoadData(key, out object value));
            return value is T ? (T)value : default(T);
        }

        private static void SetConfigValue(string key, object value)
        {
            bool stored = FConfigDB.LoadData(key, out object old).Success && old != null;
            SCTUtility.Verify(FConfigDB.SaveData(key, value, !stored));
        }
    }
}
