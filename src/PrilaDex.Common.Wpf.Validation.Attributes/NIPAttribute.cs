using System;
using System.Linq;

namespace PrilaDex.Common.Wpf.Validation.Attributes
{
    /// <summary>
    /// The value, when given, must be a valid Polish tax number (NIP): ten digits (dashes and spaces
    /// aside) whose last digit is the checksum of the others with the weights 6,5,7,2,3,4,5,6,7.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NIPAttribute : ValidationAttribute
    {
        private static readonly int[] Weights = { 6, 5, 7, 2, 3, 4, 5, 6, 7 };

        public override bool IsValid(object propertyValue)
        {
            var text = propertyValue as string;
            if (string.IsNullOrWhiteSpace(text))
            {
                return true;
            }

            var digits = new string(text.Where(c => c != '-' && c != ' ').ToArray());
            if (digits.Length != 10 || !digits.All(char.IsDigit))
            {
                return false;
            }

            int sum = Weights.Select((w, i) => w * (digits[i] - '0')).Sum();
            return sum % 11 == digits[9] - '0';
        }
    }
}
