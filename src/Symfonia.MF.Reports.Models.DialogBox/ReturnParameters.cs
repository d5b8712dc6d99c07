namespace Symfonia.MF.Reports.Models.DialogBox
{
    /// <summary>What a property dialog hands to its command: the button pressed and the value typed.</summary>
    public class ReturnParameters
    {
        public DialogResult DialogResult { get; set; }

        public string TextValue { get; set; }
    }
}
