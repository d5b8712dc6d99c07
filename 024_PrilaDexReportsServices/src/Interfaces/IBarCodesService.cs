/*
 * Declares barcode handling: named string actions, a TextBox to focus, the scanned text and an
 * asynchronous handler for a scanned code.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Threading.Tasks;

namespace PrilaDex.Reports.Services.Interfaces
{
    public interface IBarCodesService
    {
        Dictionary<string, Action<string>> ExternalActionsDictionary { get; }
        TextBox FocusableElement { get; set; }
        void SetFocus();
        string ScannedText { get; set; }
        Task CodeScanned(string code);
    }
}
