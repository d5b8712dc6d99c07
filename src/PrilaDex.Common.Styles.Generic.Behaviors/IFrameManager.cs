/*
 * Declares an empty interface; implementers take on no members.
 */
namespace PrilaDex.Common.Styles.Generic.Behaviors
{
    public interface IFrameManager
    {
    }
}
