/*
 * Messenger answers, buttons and icons. MrNo and ResultYes share the values of No and Yes, so a
 * switch cannot list both names of the same answer.
 */
namespace PrilaDex
{
    public enum MessengerResult
    {
        OK,
        Yes,
        No,
        Cancel,
        // Names parts 005 use for the same answers.
        MrNo = No,
        ResultYes = Yes
    }

    public enum MessengerButtons
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel
    }

    public enum MessengerIcon
    {
        Info,
        Warning,
        Error,
        Question
    }
}
