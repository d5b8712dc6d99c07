using System.Windows;

namespace Symfonia.MF.Reports.Models.DialogBox
{
    /// <summary>What a terminal dialog shows: its text, buttons and their captions, and how it fades away.</summary>
    public class DialogParams
    {
        public string Text { get; set; }

        public DialogButtons DialogButtons { get; set; }

        public string YesButtonText { get; set; }

        public string NoButtonText { get; set; }

        /// <summary>Set when the dialog closes by itself after a while.</summary>
        public FadeOptions FadeOptions { get; set; }

        public Technology Technology { get; set; }

        /// <summary>The caption of the value that a property dialog asks for.</summary>
        public string LabelText { get; set; }

        public Visibility LabelVisibility { get; set; }

        /// <summary>The longest value a property dialog takes; 0 sets no limit.</summary>
        public int TextLength { get; set; }

        public Resolution Resolution { get; set; }
    }

    public class FadeOptions
    {
        /// <summary>Seconds until the dialog fades away.</summary>
        public double FadeTime { get; set; }
    }

    public enum DialogButtons
    {
        OK,
        Ok = OK,
        OkCancel,
        YesNo,
        YesNoCancel
    }

    public enum DialogResult
    {
        Yes,
        No,
        Cancel
    }

    public enum Technology
    {
        Touch,
        VirtualKeyboard
    }
}
