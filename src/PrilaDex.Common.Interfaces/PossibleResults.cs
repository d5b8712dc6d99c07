using System;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The buttons a message box offers; the short names are the sets that the dialog box lays out.
    /// </summary>
    [Flags]
    public enum PossibleResults
    {
        OK = MessageResult.OK,
        Cancel = MessageResult.Cancel,
        Yes = MessageResult.Yes,
        No = MessageResult.No,
        Abort = MessageResult.Abort,
        Retry = MessageResult.Retry,
        Ignore = MessageResult.Ignore,
        Continue = MessageResult.Continue,
        Save = MessageResult.Save,
        Close = 512,

        OKCancel = OK | Cancel,
        YesNo = Yes | No,
        YesNoCancel = Yes | No | Cancel,
        ContinueCancel = Continue | Cancel,
        SaveAndClose = Save | Close,

        O = OK,
        OC = OKCancel,
        YN = YesNo,
        YNC = YesNoCancel,
        AIR = Abort | Retry | Ignore,
        RC = Retry | Cancel,
    }
}
