using System.Windows.Input;
using Contacts.BusinessLayer.Model.Wrappers;
using PrilaDex.App.Interfaces.Commands;

namespace Contacts.ViewLayer.Offers
{
    /// <summary>
    /// A toolbar command of the classic offer's positions (the articles the order generation lists).
    /// </summary>
    public class OfferPositionsCommandWrapperPlugin : DgcCommandToolbarWrapperPlugin<GenerateOrderGeneric>
    {
        public OfferPositionsCommandWrapperPlugin(ICommand command)
            : base(command)
        {
        }
    }
}
