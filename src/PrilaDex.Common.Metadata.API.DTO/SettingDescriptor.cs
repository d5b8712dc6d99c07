namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>One user setting of a metadata form: its name and the key under which the form's user settings keep its value.</summary>
    public class SettingDescriptor
    {
        public string Name { get; set; }

        public string Key { get; set; }
    }
}
