/*
 * Void callbacks with zero to three typed parameters, plus NavBarElementClick, which takes the
 * clicked navigation bar element.
 */
namespace PrilaDex
{
    public delegate void NotifyEventHandler();
    public delegate void NotifyEventHandler<T>(T parameter);
    public delegate void NotifyEventHandler<T1, T2>(T1 parameter1, T2 parameter2);
    public delegate void NotifyEventHandler<T1, T2, T3>(T1 parameter1, T2 parameter2, T3 parameter3);
    public delegate void NavBarElementClick(INavigationBarElement element);
}
