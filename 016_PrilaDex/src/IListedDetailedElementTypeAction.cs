/*
 * Type-level action with a parameterless Perform and an AllowEmptyAction flag.
 */
using Symfonia.Common.Defs;

namespace PrilaDex
{
    public interface IListedDetailedElementTypeAction : IListedDetailedElementAction
    {
        IResult Perform();
        bool AllowEmptyAction { get; }
    }
}
