/*
 * Navigator contract that exposes only a CanChange flag.
 */
namespace PrilaDex
{
    public interface INavBarNavigator
    {
        bool CanChange { get; }
    }
}
