/*
 * Carries serial and lot number switches and, optionally, a sequence pattern with callbacks that
 * read and store the last used number.
 */
using System;

namespace PrilaDex.Manufacturing.Integration.Utils
{
    public class DocumentNumberInfo
    {
        public DocumentNumberInfo(bool? enableSerialNumbers, bool? enableLotNumbers, string sequencePattern, Func<string, int, int> getLastNumber, Action<int, string, int> setLastNumber)
        {
            EnableSerialNumbers = enableSerialNumbers;
            EnableLotNumbers = enableLotNumbers;
            SequencePattern = sequencePattern;
            GetLastNumber = getLastNumber;
            SetLastNumber = setLastNumber;
        }

        /// <summary>
        /// Switches-only form: SequencePattern, GetLastNumber and SetLastNumber stay null, so
        /// callers must check them before use.
        /// </summary>
        public DocumentNumberInfo(bool? enableSerialNumbers, bool? enableLotNumbers)
        {
            EnableSerialNumbers = enableSerialNumbers;
            EnableLotNumbers = enableLotNumbers;
        }

        /// <summary>
        /// Nullable flags; null is kept distinct from false and its meaning is left to callers.
        /// </summary>
        public bool? EnableSerialNumbers { get; }
        public bool? EnableLotNumbers { get; }
        public string SequencePattern { get; }
        public Func<string, int, int> GetLastNumber { get; }
        public Action<int, string, int> SetLastNumber { get; }
    }
}
