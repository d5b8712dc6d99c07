using System;

namespace PrilaDex.Common.Interfaces.Attributes.UserSettings
{
    public class SettingAttribute : Attribute
    {
    }
}
