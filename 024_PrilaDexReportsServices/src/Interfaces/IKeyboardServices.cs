using System.Threading.Tasks;
using System.Windows.Input;
using PrilaDex.Reports.Model.Messages;

namespace PrilaDex.Reports.Services.Interfaces
{
    public interface IKeyboardServices
    {
        /// <summary>
        /// Asynchronous, so callers should await it before using the keyboard.
        /// </summary>
        Task ShowKeyboard();
        ICommand SetFocusedControlCommand { get; }
        /// <summary>
        /// The message may be left out, which is null.
        /// </summary>
        void CloseKeyboard(CloseKeyboardMessage closeKeyboardMessage = null);
        bool IsKeyboardOpen { get; }

        /// <summary>
        /// Ta metoda otwiera klawiature i ustawia pole o podanej nazwie. 
        /// Wywołanie metody bez nazwy obiektu spowoduje zamknięcie klawiatury.
        /// </summary>
        ICommand OpenKeyboardCommand { get; set; }
    }
}
