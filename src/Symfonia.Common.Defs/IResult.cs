using System;
using System.Linq;

namespace Symfonia.Common.Defs
{
    /// <summary>
    /// Result of an operation: success unless it or one of its subresults holds an error; carries
    /// errors (exceptions), warnings (<see cref="SCTWarning"/>) and messages for the user.
    /// </summary>
    public interface IResult
    {
        string Name { get; }
        string FinishedOperationDescription { get; }
        bool Success { get; }
        bool Error { get; }
        Exception[] Exceptions { get; }
        Exception[] Warnings { get; }
        IResult[] Subresults { get; }
        string[] UsersInfos { get; }
        /// <summary>The worst of what the result holds: an error, else a warning, else success.</summary>
        EResultStatus State { get; }

        IResult Add(IResult result);
        IResult Add(Exception exception);
        object Add(object value);
        IResult AddAndVerify(IResult result);
        IResult AddInfo(string info);
        IResult Check(IResult result);
        IResult CheckAndVerify(IResult result);
        void Verify();

        Exception[] GetErrors();
        Exception[] GetErrors(bool recursive);
        Exception[] GetErrors(bool recursive, Type type);
        Exception[] GetWarnings(bool recursive, Type type);
        bool RemoveError(params Exception[] errors);
        bool RemoveWarning(params Exception[] warnings);
        string[] GetUsersInfos(string prefix = null);
        string ToStringShort();
    }

    /// <summary>How an operation ended.</summary>
    public enum EResultStatus
    {
        Success,
        Warning,
        Error
    }

    public static class ResultExtensions
    {
        /// <summary>The errors of the result (and, when <paramref name="recursive"/>, of its subresults) of the given kind.</summary>
        public static T[] GetErrors<T>(this IResult result, bool recursive) where T : Exception
            => result.GetErrors(recursive, typeof(T)).OfType<T>().ToArray();
    }
}
