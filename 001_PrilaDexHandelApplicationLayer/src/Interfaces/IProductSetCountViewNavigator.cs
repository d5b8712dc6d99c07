/*
 * Shows the product set count dialog for a view model and returns a nullable bool; it also toggles
 * a loading message.
 */
using PrilaDex.Handel.ApplicationLayer.ViewModels;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IProductSetCountViewNavigator
    {
        bool? ShowProductSetCountDialog(ProductSetCountViewModel viewModel);

        void ToggleLoadingMessage(bool show);
    }
}
