/*
 * Callback that returns an EnableState when it is asked for one.
 */
namespace PrilaDex
{
    public delegate EnableState EnabledHandler();
}
