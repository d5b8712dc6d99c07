using System;

namespace PrilaDex.Common.Interfaces.Attributes.UserSettings
{
    /// <summary>
    /// Names a section of user settings within its category and gives its number.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SectionAttribute : Attribute
    {
        public SectionAttribute(string name, int id)
        {
            Name = name;
            Id = id;
        }

        public string Name { get; }

        public int Id { get; }
    }
}
