/*
 * Value-returning callbacks that take zero, one or two parameters; the return type is the first
 * type argument.
 */
namespace PrilaDex
{
    public delegate TReturn ReturnEventHandler<TReturn>();
    public delegate TReturn ReturnEventHandler<TReturn, T>(T parameter);
    public delegate TReturn ReturnEventHandler<TReturn, T1, T2>(T1 parameter1, T2 parameter2);
}
