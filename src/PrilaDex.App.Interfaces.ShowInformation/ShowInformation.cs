namespace PrilaDex.App.Interfaces.ShowInformation
{
    /// <summary>
    /// A message for the information area of the main window; an empty one clears it.
    /// </summary>
    public class ShowInformation
    {
        public string Information { get; set; }
    }
}
