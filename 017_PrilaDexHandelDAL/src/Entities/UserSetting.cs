/*
 * One string setting value per user, addressed by SettingKey and SettingName.
 */
namespace PrilaDex.Handel.Dal.Entities
{
    public class UserSetting
    {
        public int UserId { get; set; }
        public string SettingKey { get; set; }
        public string SettingName { get; set; }
        public string Value { get; set; }
    }
}
