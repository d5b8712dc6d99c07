namespace PrilaDex.Common.Interfaces.DynamicDialogs.Definitions
{
    public delegate void ProgressChangedEventHandler(object sender, ProgressChangedEventArgs e);
}
