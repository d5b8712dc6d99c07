/*
 * Shows a custom control and reports with a bool whether it was shown.
 */
namespace PrilaDex
{
    public interface ICustomControlNavigator
    {
        bool PerformControlShow(ICustomShowControl controlToShow);
    }
}
