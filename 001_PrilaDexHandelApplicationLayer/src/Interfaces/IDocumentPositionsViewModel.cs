/*
 * Holds the positions of a document view, generic over the document DTO and a position type that
 * must be both a document part and a position view model. It links back to the master view model,
 * removes selected positions, carries a reservation manager and keeps the positions' additional
 * fields by name. Events report additional fields that are added or removed. The type is
 * IDisposable, so an owner disposes it.
 */
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Services.Reservations;
using PrilaDex.Handel.Interfaces.ViewModels.Documents;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IDocumentPositionsViewModel<TDocumentDto, TPositionViewModel> : IDocumentPartViewModel<TDocumentDto>, IDisposable
        where TDocumentDto : class
        where TPositionViewModel : IDocumentPartViewModel<TDocumentDto>, IDocumentPositionViewModel
    {
        IDocumentBaseViewModel<TDocumentDto> MasterViewModel { get; }

        ObservableCollection<TPositionViewModel> Positions { get; set; }

        ObservableCollection<TPositionViewModel> SelectedPositions { get; }

        ICommand RemoveSelectedPositionsCommand { get; }

        IDocumentReservationManager ReservationManager { get; set; }

        Guid? PositionsAdditionalFieldsClasificationGuid { get; }

        IDictionary<string, AdditionalField> PositionsAdditionalFieldsDictionary { get; }

        void UpdatePositionsAdditionalFields();

        event Action<ICollection<AdditionalField>> PositionsAdditionalFieldsAdded;

        event Action<ICollection<AdditionalField>> PositionsAdditionalFieldsRemoved;
    }
}
