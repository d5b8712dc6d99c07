namespace Contacts.Interfaces.ViewsInterfaces
{
    /// <summary>
    /// Adds controls to the shell's status bar.
    /// </summary>
    public interface IStatusBarItemsAdder
    {
        void AddControlToStatusBar(object control, StatusBarControlAlignment alignment);
    }
}
