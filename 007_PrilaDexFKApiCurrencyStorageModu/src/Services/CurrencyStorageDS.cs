/*
 * Supplies currency storage data. When built, it loads the warehouse storage configuration for the
 * current year and exposes it through StorageConfig, which callers may replace. It also returns
 * the active simple document definitions the logged-in user may use.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.CurrencyStorageModule.Helpers;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.DAL;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Services
{
    public class CurrencyStorageDS
    {
        public ConfigModel StorageConfig { get; set; }

        private readonly ILoginService _loginService;
        private readonly IDocumentDefinitionRepository _documentDefinitionRepository;
        private readonly IDateProvider _dateProvider;

        public CurrencyStorageDS(ILoginService loginService, IDocumentDefinitionRepository documentTypeRepository, IDateProvider dateProvider)
        {
            _loginService = loginService;
            _documentDefinitionRepository = documentTypeRepository;
            _dateProvider = dateProvider;
            StorageConfig = ERPHelper.GetWarehouseStorageConfig(dateProvider.GetCurrentYearId());
        }

        /// <summary>
        /// Intersects the year's active simple document definitions with the shortcuts assigned to
        /// the current user. With no logged-in user the shortcut list stays empty, so the result is
        /// empty. A definition is kept when its DocumentShortcut appears in the user list, compared
        /// by exact string equality.
        /// </summary>
        public List<DocumentDefinitionDTO> GetActiveSimpleDocumentTypes(short yearId)
        {
            List<DocumentDefinitionDTO> types = new();

            List<string> userTypeDocument = new();
            if(_loginService.CurrentUser is not null)
            {
                userTypeDocument = _documentDefinitionRepository.ReadDocumentDefinitionsForUser(_loginService.CurrentUser.Id).ToList();
            }

            List<DocumentDefinitionDTO> allDocTypes = _documentDefinitionRepository.ReadActiveSimpleDocumentDefinitions(yearId).ToList();

            //wszystkie typy dokumentów dostępne w licencji
            //filtrowanie po liście typów dokumentów dla użytkownika
            types = allDocTypes.FindAll(x => userTypeDocument.Contains(x.DocumentShortcut)).ToList();

            return types;
        }
    }
}
