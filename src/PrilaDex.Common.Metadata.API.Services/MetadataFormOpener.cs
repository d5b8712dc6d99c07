using System;
using PrilaDex.Common.Interfaces.CardIndex;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// Opens a card index item's form through the Shell's card index forms navigator (the handlers that
    /// modules register). A form that no handler opens is a metadata form, which the metadata form renderer
    /// (a WPF host piece, not in the first commit) would show: such a request says so.
    /// </summary>
    public class MetadataFormOpener : IMetadataFormOpener
    {
        private readonly ICardIndexFormsNavigator cardIndexFormsNavigator;

        public MetadataFormOpener(ICardIndexFormsNavigator cardIndexFormsNavigator)
        {
            this.cardIndexFormsNavigator = cardIndexFormsNavigator;
        }

        public void CardIndexOpenForm(OpenEditFormArgs args)
        {
            if (!cardIndexFormsNavigator.OpenForm(args).FormOpened)
                throw new NotSupportedException($"Formularz '{args.FormName}' pokazuje moduł formularzy, którego tu nie ma.");
        }
    }
}
