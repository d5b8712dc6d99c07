/*
 * Names the four modes in which a dynamic dialog's progress bar can run.
 */
namespace PrilaDex.Common.Interfaces.DynamicDialogs
{
    public enum ProgressBarMode
    {
        Automatic,
        IndeterminateAutomatic,
        IndeterminateManual,
        Manual,
    }
}
