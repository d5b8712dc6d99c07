namespace PrilaDex.Common.Interfaces.Entities
{
    /// <summary>
    /// A user's setting (a grid layout ...) of a program: its key, name and value, whether it was
    /// used last and whether it may be removed.
    /// </summary>
    public class CommonUserSetting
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
