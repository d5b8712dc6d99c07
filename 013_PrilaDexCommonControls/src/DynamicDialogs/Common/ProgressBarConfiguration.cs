/*
 * Holds the options a progress bar definition is configured with: whether the dialog closes when
 * progress finishes, the minimum time it stays open, and the bar mode. The constructor starts with
 * closing enabled and a zero minimum time; calls apply in order, so the last one wins.
 */
using PrilaDex.Common.Interfaces.DynamicDialogs;
using System;

namespace PrilaDex.Common.Controls.DynamicDialogs.Common
{
    internal class ProgressBarConfiguration : IProgressBarConfiguration
    {
        internal TimeSpan KeepDialogOpenedMinDuration { get; private set; }

        internal ProgressBarMode ProgressBarMode { get; private set; }

        internal bool CloseDialog { get; private set; }

        public ProgressBarConfiguration()
        {
            CloseDialogAfterFinished(TimeSpan.Zero);
        }

        public IProgressBarConfiguration CloseDialogAfterFinished(TimeSpan keepDialogOpenedMinDuration)
        {
            CloseDialog = true;
            KeepDialogOpenedMinDuration = keepDialogOpenedMinDuration;
            return this;
        }

        public IProgressBarConfiguration SetProgressBarMode(ProgressBarMode progressBarMode)
        {
            ProgressBarMode = progressBarMode;
            return this;
        }

        public IProgressBarConfiguration KeepDialogOpenedAfterFinished()
        {
            // The stored minimum duration is left unchanged.
            CloseDialog = false;
            return this;
        }
    }
}
