/*
 * Supplies a header text and answers whether closing is allowed.
 */
using System;

namespace PrilaDex.App.Interfaces
{
    public interface IInformClose
    {
        string HeaderInfo { get; }
        bool CanClose();
    }
}
