using System;

namespace PrilaDex.Common.Interfaces.Attributes.UserSettings
{
    /// <summary>
    /// Names a user setting of a section and gives its number (its place and key).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SettingAttribute : Attribute
    {
        public SettingAttribute(string name, int id)
        {
            Name = name;
            Id = id;
        }

        public string Name { get; }

        public int Id { get; }
    }
}
