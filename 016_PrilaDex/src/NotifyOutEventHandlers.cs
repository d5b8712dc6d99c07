/*
 * Void callbacks that return two values through out parameters, after taking zero, one or two
 * input parameters.
 */
namespace PrilaDex
{
    public delegate void NotifyOutEventHandler<TOut1, TOut2>(out TOut1 outParameter1, out TOut2 outParameter2);
    public delegate void NotifyOutEventHandler<TIn, TOut1, TOut2>(TIn inParameter, out TOut1 outParameter1, out TOut2 outParameter2);
    public delegate void NotifyOutEventHandler<TIn1, TIn2, TOut1, TOut2>(TIn1 inParameter1, TIn2 inParameter2, out TOut1 outParameter1, out TOut2 outParameter2);
}
