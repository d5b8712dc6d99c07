/*
 * Saves a document built from the current view model. A new T comes from the factory, the mapper
 * fills a DTO from it and stores it, and the returned id is passed back.
 */
using System;
using PrilaDex.Handel.Interfaces.DataPersistence;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class DocumentStorageService<T> : IDocStorageService
        where T : IDisposable
    {
        private readonly IDTOFactory<T> dtoFactory;
        private IViewModelToDTOMapper<T> viewModelMapper;
        public readonly IShowMessage showMessageService;

        public DocumentStorageService(IDTOFactory<T> dtoFactory, IViewModelToDTOMapper<T> viewModelMapper, IShowMessage showMessageService)
        {
            this.dtoFactory = dtoFactory;
            this.viewModelMapper = viewModelMapper;
            this.showMessageService = showMessageService;
        }

        public int TrySaveDocument()
        {
            var id = 0;
            try
            {
                // The created object is disposed once the save finishes, whether it succeeded or
                // threw.
                using (T document = dtoFactory.CreateNew())
                {
                    if (document != null)
                        id = SaveDocument(viewModelMapper, document);
                }
            }
            catch (Exception e)
            {
                // Exceptions are shown as a warning instead of propagating, so a return of 0
                // covers both a failed save and a factory that returned null.
                showMessageService.ShowWarning(e.Message);
            }

            return id;
        }

        private int SaveDocument(IViewModelToDTOMapper<T> viewModelMapper, T document)
        {
            var mappedDTO = viewModelMapper.MapViewModelToDTO(document);
            return viewModelMapper.StoreObject(mappedDTO);
        }
    }
}
