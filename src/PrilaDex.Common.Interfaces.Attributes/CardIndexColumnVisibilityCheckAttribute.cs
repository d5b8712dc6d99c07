using System;

namespace PrilaDex.Common.Interfaces.Attributes
{
    /// <summary>
    /// Marks a card index column whose visibility the named check decides ("CheckCanShowNettoColumn").
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class CardIndexColumnVisibilityCheckAttribute : Attribute
    {
        public CardIndexColumnVisibilityCheckAttribute(string checkName)
        {
            CheckName = checkName;
        }

        public string CheckName { get; }
    }
}
