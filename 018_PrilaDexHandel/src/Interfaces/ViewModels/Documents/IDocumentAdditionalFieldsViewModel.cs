/*
 * Document part that exposes additional fields as three observable collections, favourites,
 * standard fields and a general Fields list, for a DTO implementing IDocumentDTO.
 */
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.DTO;
using System.Collections.ObjectModel;

namespace PrilaDex.Handel.Interfaces.ViewModels.Documents
{
    public interface IDocumentAdditionalFieldsViewModel<T> : IDocumentPartViewModel<T> where T : class, IDocumentDTO
    {
        ObservableCollection<AdditionalField> FavoriteFields { get; set; }
        ObservableCollection<AdditionalField> StandardFields { get; set; }
        ObservableCollection<AdditionalField> Fields { get; set; }
    }
}
