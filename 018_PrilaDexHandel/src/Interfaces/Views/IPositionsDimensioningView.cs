/*
 * View with header text that opens position dimensioning by id, locking the object by default.
 */
namespace PrilaDex.Handel.Interfaces.Views
{
    public interface IPositionsDimensioningView
    {                
        string HeaderInfo { get; }

        void Open(int id, bool lockObject = true);
    }
}
