using System;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Opens the forms of card index items: the handlers that modules register are asked in order of
    /// priority until one handles the request.
    /// </summary>
    public interface ICardIndexFormsNavigator
    {
        CardIndexViewOpenResult OpenForm(OpenEditFormArgs args);

        /// <summary>Opens the form of the name on its own (no item).</summary>
        CardIndexViewOpenResult OpenForm(string formName);

        void RegisterHandler(Func<OpenEditFormArgs, CardIndexViewOpenResult> handler, int priority);
    }
}
