/*
 * Shows a card index positions view of a type the caller chooses, with a title and command
 * parameters. The type argument must derive from CardIndexView, so the view class is fixed at
 * compile time.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using Prism.Regions;
using Prism.Modularity;
using DevExpress.Mvvm;
using PrilaDex.Common.Controls.Views;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces.Languages;
using System.Collections.Concurrent;
using PrilaDex.App.Interfaces.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface ICardIndexPositionsNavigator
    {
        void ShowCardIndexPositionsView<T>(string title, CardIndexCommandParam cardIndexCommandParam) where T : CardIndexView;

    }
}
