using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Opens the forms of card index items through the handlers that modules register, asked from
    /// the highest priority down until one opens the form.
    /// </summary>
    public class CardIndexFormsNavigator : ICardIndexFormsNavigator
    {
        private readonly List<KeyValuePair<int, Func<OpenEditFormArgs, CardIndexViewOpenResult>>> handlers =
            new List<KeyValuePair<int, Func<OpenEditFormArgs, CardIndexViewOpenResult>>>();

        public CardIndexViewOpenResult OpenForm(OpenEditFormArgs args)
        {
            foreach (var handler in handlers.OrderByDescending(h => h.Key).Select(h => h.Value).ToList())
            {
                var result = handler(args);
                if (result != null && result.FormOpened)
                    return result;
            }
            return CardIndexViewOpenResult.NotHandled;
        }

        public CardIndexViewOpenResult OpenForm(string formName) => OpenForm(new OpenEditFormArgs(formName, FormState.Open));

        public void RegisterHandler(Func<OpenEditFormArgs, CardIndexViewOpenResult> handler, int priority) =>
            handlers.Add(new KeyValuePair<int, Func<OpenEditFormArgs, CardIndexViewOpenResult>>(priority, handler));
    }
}
