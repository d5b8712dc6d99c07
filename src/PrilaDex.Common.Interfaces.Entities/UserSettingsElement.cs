namespace PrilaDex.Common.Interfaces.Entities
{
    /// <summary>
    /// A saved layout (user setting) as the metadata operations read and update it: the program,
    /// the user, the key and name of the setting, its value, whether it was used last and whether
    /// it may be removed.
    /// </summary>
    public class UserSettingsElement
    {
        public int Id { get; set; }

        public string App { get; set; }

        public int UserId { get; set; }

        public string SettingKey { get; set; }

        public string SettingName { get; set; }

        public string Value { get; set; }

        public bool LastUsed { get; set; }

        public bool Irremovable { get; set; }
    }
}
