using System;

namespace PrilaDex.Subjects.Interfaces.UserSettingsDefinitions.Sections
{
    public class SectionAttribute : Attribute
    {
    }
}
