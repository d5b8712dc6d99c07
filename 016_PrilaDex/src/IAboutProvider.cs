/*
 * Contract for anything that can show the application's about window.
 */
namespace PrilaDex
{
    public interface IAboutProvider
    {
        void ShowAboutWindow();
    }
}
