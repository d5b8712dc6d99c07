/*
 * Immutable pair of a message type and its text, set once in the constructor and shown as one
 * summary row.
 */
using PrilaDex.Common.Interfaces;

namespace PrilaDex.Common.Controls.DynamicDialogs.Common
{
    public class SummaryInformation
    {
        public MessageType Type { get; }

        public string Information { get; }

        public SummaryInformation(MessageType type, string information)
        {
            Type = type;
            Information = information;
        }
    }
}
