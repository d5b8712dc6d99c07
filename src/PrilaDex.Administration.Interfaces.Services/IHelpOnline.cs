using System.Windows.Controls;

namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// Joins a view to its page of the online help.
    /// </summary>
    public interface IHelpOnline
    {
        void SetHelpID(UserControl control, long helpId);
    }
}
