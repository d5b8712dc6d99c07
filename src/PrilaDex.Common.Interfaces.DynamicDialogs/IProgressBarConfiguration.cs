/*
 * Fluent settings of a dynamic dialog's progress bar: its mode, and whether the dialog closes
 * after the process finishes. Each method returns the configuration, so calls chain.
 */
using PrilaDex.Common.Interfaces.DynamicDialogs;
using System;

namespace PrilaDex.Common.Interfaces.DynamicDialogs
{
    public interface IProgressBarConfiguration
    {
        /// <summary>
        /// The TimeSpan is the least time the dialog stays open.
        /// </summary>
        IProgressBarConfiguration CloseDialogAfterFinished(TimeSpan keepDialogOpenedMinDuration);
        IProgressBarConfiguration SetProgressBarMode(ProgressBarMode progressBarMode);
        IProgressBarConfiguration KeepDialogOpenedAfterFinished();
    }
}
