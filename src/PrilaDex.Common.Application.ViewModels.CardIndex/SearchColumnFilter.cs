using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.Common.Business.ApplicationLayer.Server.Contractors.Services;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Application.ViewModels.CardIndex
{
    /// <summary>
    /// The columns that a card index's search panel looks in: the search filter form (a metadata popup form, a row a column
    /// of the grid, checked by 011's SearchColumnFilterDataOperationsService: one column at least) and the ticked columns
    /// set on the grid's columns and kept among the user's layouts of the card index's program, under its description's
    /// name. Nobody logged on keeps none (the layouts' rule).
    /// </summary>
    public class SearchColumnFilter : ISearchColumnFilter
    {
        private readonly IPopupUIService popupUIService;
        private readonly SearchColumnFilterDataOperationsService validation;
        private readonly ICommonLayoutSettingsService layoutSettingsService;

        public SearchColumnFilter(IPopupUIService popupUIService, SearchColumnFilterDataOperationsService validation, ICommonLayoutSettingsService layoutSettingsService)
        {
            this.popupUIService = popupUIService;
            this.validation = validation;
            this.layoutSettingsService = layoutSettingsService;
        }

        public bool CanExecuteSearchColumnFilter(string descriptionName) => !string.IsNullOrEmpty(descriptionName);

        /// <summary>Shows the form; its OK with one column at least ticked sets the ticked columns and keeps them.</summary>
        public bool ExecuteSearchColumnFilter(object cardIndexViewModel)
        {
            var viewModel = (CardIndexViewModel)cardIndexViewModel;
            var form = new XElement(nameof(SearchFilterForm), new XElement(nameof(SearchFilterForm.SearchFilters), Columns(viewModel).Select(c => new XElement(nameof(SearchFilter),
                new XElement("FieldName", c.FieldName), new XElement("Caption", c.HeaderText ?? c.FieldName), new XElement("IsActive", c.IncludeInSerachPanel != false)))));
            var result = popupUIService.Show(nameof(SearchFilterForm), PossibleResults.OKCancel, new PopupServicePresentationArgs { Title = "Przeszukiwane kolumny" }, form.ToString(), validation);
            if (result?.OperationResult != MessageResult.OK
                || validation.ExecuteOperation(new ExecuteOperationArgs("/" + nameof(SearchFilterForm), Operations.Validation, result.ResultData)).Messages.Any())
                return false;
            var ticked = XDocument.Parse(result.ResultData).Descendants(nameof(SearchFilter)).Where(f => (bool?)f.Element("IsActive") == true).Select(f => (string)f.Element("FieldName")).ToList();
            layoutSettingsService.SaveLayoutSetting(new CommonUserSetting { App = viewModel.ApplicationInfo.ModuleCode, SettingKey = Key(viewModel), SettingName = Key(viewModel), Value = string.Join(";", ticked) });
            Apply(viewModel, ticked);
            return true;
        }

        /// <summary>Sets the columns kept for the user; false when he keeps none.</summary>
        public bool ApplySearchColumnSettings(object cardIndexViewModel)
        {
            var viewModel = (CardIndexViewModel)cardIndexViewModel;
            var setting = layoutSettingsService.ReadLayoutSetting(viewModel.ApplicationInfo.ModuleCode, Key(viewModel), Key(viewModel));
            if (setting == null)
                return false;
            Apply(viewModel, setting.Value.Split(';'));
            return true;
        }

        private static string Key(CardIndexViewModel viewModel) => "SearchColumns_" + viewModel.Source.DescriptionName;

        private static void Apply(CardIndexViewModel viewModel, IList<string> ticked)
        {
            foreach (var column in Columns(viewModel))
                Set(column, ticked.Contains(column.FieldName));
        }

        /// <summary>The grid's columns are ColumnDescriptions (ColumnDescriptionNavigator).</summary>
        private static void Set(IColumnDynamicPropertyData column, bool searched)
        {
            if (column is ColumnDescription description)
                description.IncludeInSerachPanel = searched;
        }

        private static IEnumerable<IColumnDynamicPropertyData> Columns(CardIndexViewModel viewModel) =>
            viewModel.Source.ColumnDescriptions ?? new IColumnDynamicPropertyData[0];
    }
}
