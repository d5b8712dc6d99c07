/*
 * Closing contract: PerformClose returns a result and reports through cancel whether the close was
 * refused.
 */
using Symfonia.Common.Defs;

namespace PrilaDex
{
    public interface ICancelableClosable
    {
        IResult PerformClose(out bool cancel);
    }
}
