/*
 * Value-returning callbacks with out parameters: either one out parameter alone, or two inputs and
 * two outs.
 */
namespace PrilaDex
{
    public delegate TReturn ReturnOutEventHandler<TReturn, TOut>(out TOut outParameter);
    public delegate TReturn ReturnOutEventHandler<TReturn, TIn1, TIn2, TOut1, TOut2>(TIn1 inParameter1, TIn2 inParameter2, 
        out TOut1 outParameter1, out TOut2 outParameter2);
}
