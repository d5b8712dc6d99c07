/*
 * Chooses, by card index name, whether that card index shows a single, switchable or tabular view.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Tools;
using System.Collections.Generic;
using System.Linq;
using System;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    public interface ICardIndexViewSelector
    {
        CardIndexViewVisibility GetViewVisibility(string cardIndexName);
    }
}
