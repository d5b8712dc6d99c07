/*
 * Declares control of an on-screen numeric keyboard. Async methods show, close, clear and toggle
 * it, matching awaitable commands are provided for binding, and a flag tells whether it is open.
 */
using System.Threading.Tasks;
using PrilaDex.Reports.Common.AsyncCommand;

namespace PrilaDex.Reports.Services.Interfaces.Keyboards
{
    public interface INumericKeyboardServices
    {
        Task Show(object x);

        Task Close();

        Task ClearValues();

        bool IsNumericKeyboardOpen { get; }

        AwaitableCommand ShowNumericKeyboardCommand { get; set; }
        AwaitableCommand CloseNumericKeyboardCommand { get; set; }
        AwaitableCommand ClearValuesCommand { get; set; }

        Task ReverseVisibility(object item);
    }
}
