/*
 * Drives the first page of the add-company wizard. The constructor that takes the data model
 * builds one radio-button definition per operation, keeps only the operations that the
 * configuration allows, and pre-checks the one matching the requested operation type. When the
 * user moves on, the checked operation picks one of four fixed page lists. That list, together
 * with a header title and close-confirmation text, is applied to the wizard. The same step refills
 * the shared model's company-data list and stamps the matching ServerDataType on its server-data
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Media;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    using Services;
    using System.Linq;
    using BusinessLayer.Models;
    using Administration.Interfaces.Models;
    using PrilaDex.Common.Styles.Generic.ViewModels;
    using PrilaDex.Common.Styles.Generic.Services;
    using DevExpress.Mvvm.POCO;
    using PrilaDex.Administration.Interfaces;
    using Resources = Properties.Resources;

    /// <summary>
    /// Ekran startowy procesu tworzenia firm
    /// </summary>
    public class AddCompanyStartViewModel : WizardPageViewModel
    {
        /// <summary>
        /// Konfiguracja funkcjonalności
        /// </summary>
        private IAddCompanyConfiguration addCompanyConfiguration;

        /// <summary>
        /// Wybrany typ operacji
        /// </summary>
        private OperationType operationType { get; set; }

        /// <summary>
        /// Strony dla scenariusza 'nowa firma z istniejących baz danych'
        /// </summary>
        private List<Type> databasePages = new List<Type>
        {
            typeof(ServerDataViewModel),
            typeof(DatabaseNamesViewModel),
            typeof(CompanySummaryViewModel),
        };

        /// <summary>
        /// Strony dla scenariusza 'nowa firma demo'
        /// </summary>
        private List<Type> demoPages = new List<Type>
        {
            typeof(ServerDataViewModel),
            typeof(DemoDatabaseNameViewModel),
            typeof(CompanySummaryViewModel),
        };

        /// <summary>
        /// Strony dla scenariusza 'nowa firma z kopii bezpieczeństwa'
        /// </summary>
        private List<Type> fromBackupPages = new List<Type>
        {
            typeof(ServerDataViewModel),
            typeof(BackupDataViewModel),
            typeof(CompanySummaryViewModel),
        };

        /// <summary>
        /// Strony dla scenariusza 'tworzenie nowych baz danych'
        /// </summary>
        private List<Type> newDatabasePages = new List<Type>
        {
            typeof(ServerDataViewModel),
            typeof(CompanyDataViewModel),
            typeof(CompanyLicenseRegistrationViewModel),
            typeof(CompanySummaryViewModel),
        };

        /// <summary>
        /// konstruktor klasy
        /// </summary>
        /// <param name="sageMessageBoxService"></param>
        /// <param name="addCompanyConfiguration"></param>
        public AddCompanyStartViewModel(ISageMessageBoxService sageMessageBoxService, IAddCompanyConfiguration addCompanyConfiguration, AddCompanyData data, OperationType operationType = OperationType.CreateNewCompany) : base(sageMessageBoxService, true)
        {
            // The configuration and operation type are assigned before GetOperationsList runs,
            // because each button's IsChecked compares against operationType and the final filter
            // reads addCompanyConfiguration; with the default CreateNewCompany, the first button
            // starts checked.
            this.addCompanyConfiguration = addCompanyConfiguration;
            this.operationType = operationType;
            Buttons = GetOperationsList();
            Model = data;
            // This is the first page of the wizard, so the back button is hidden, consistent with
            // CanGoBack returning false.
            BackButtonVisibility = false;
        }

        /// <summary>
        /// konstruktor klasy
        /// </summary>
        /// <param name="sageMessageBoxService"></param>
        /// <param name="addCompanyConfiguration">Konfiguracja funkcjonalności</param>
        /// <param name="isVisible">czy strona aktywna</param>
        /// <param name="operationType">typ operacji</param>
        public AddCompanyStartViewModel(ISageMessageBoxService sageMessageBoxService, IAddCompanyConfiguration addCompanyConfiguration, bool isVisible = true, OperationType operationType = OperationType.CreateNewCompany)
        : base(sageMessageBoxService, isVisible)
        {
            // This constructor leaves Buttons and Model unset, so CanGoNext stays false and
            // DoGoNext skips page selection.
            this.addCompanyConfiguration = addCompanyConfiguration;
            this.operationType = operationType;
        }

        /// <summary>
        /// Dostępne operacje
        /// </summary>
        public List<RadioButtonDefinition> Buttons { get; private set; }

        /// <summary>
        /// czy można anulować
        /// </summary>
        public override bool CanCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// czy można zamknąć
        /// </summary>
        public override bool? CanClose => true;

        /// <summary>
        /// czy można wrócić do poprzedniego ekranu
        /// </summary>
        public override bool CanGoBack
        {
            get
            {
                // Going back is never allowed from the start page.
                return false;
            }
        }

        /// <summary>
        /// czy można iść dalej
        /// </summary>
        public override bool CanGoNext
        {
            get
            {
                // Next is enabled only when at least one offered operation is checked; a null or
                // empty list yields false. For example, if only DemoCompany is allowed and the
                // default CreateNewCompany was requested, the single button starts unchecked and
                // Next stays disabled until the user picks it.
                if (Buttons != null && Buttons.Count > 0)
                {
                    return Buttons.Any(x => x.IsChecked);
                }
                return false;
            }
        }

        /// <summary>
        /// Model danych
        /// </summary>
        public AddCompanyData Model { get; private set; }

        /// <summary>
        /// Selected item
        /// </summary>
        public virtual object SelectedItem { get; set; }

        /// <summary>
        /// tytuł okna
        /// </summary>
        public override string Title
        {
            get
            {
                // The start page shows no title of its own.
                return string.Empty;
            }
        }

        /// <summary>
        /// Obsługa dwuklika, od razu przejście do następnego ekranu
        /// </summary>
        public void CompanyStartDoubleClick()
        {
            // DoGoNext runs first so the page list, header and server data type are set before
            // GoToNextPage navigates.
            DoGoNext();
            GoToNextPage();
        }

        /// <summary>
        /// kliknięcie dalej
        /// </summary>
        public override bool DoGoNext()
        {
            if (Buttons != null && Buttons.Count > 0)
            {
                // If several buttons were checked, the first in list order wins; if none is, the
                // default OperationType value is passed on, and SelectPages acts only when that
                // value matches one of its four cases.
                var operation = Buttons.Where(x => x.IsChecked).Select(x => x.Operation).FirstOrDefault();
                SelectPages(operation);
            }

            // Returns true whether or not an operation was selected.
            return true;
        }

        /// <summary>
        /// zmiana wyboru operacji
        /// </summary>
        public void OnSelectedItemChanged()
        {
            // Every button is cleared first so that at most one stays checked, giving radio-group
            // behaviour on top of list selection.
            foreach (var button in Buttons)
            {
                button.IsChecked = false;
            }
            // A null selection leaves every button unchecked, which makes CanGoNext false.
            if (SelectedItem != null)
            {
                (SelectedItem as RadioButtonDefinition).IsChecked = true;
            }
        }

        /// <summary>
        /// Get all available operations
        /// </summary>
        /// <returns></returns>
        private List<RadioButtonDefinition> GetOperationsList()
        {
            List<RadioButtonDefinition> buttons = new List<RadioButtonDefinition>();

            // Each definition is created through DevExpress ViewModelSource.Create; IsChecked
            // pre-selects the button whose operation equals the requested operationType.
            buttons.Add(ViewModelSource.Create(() => new RadioButtonDefinition()
            {
                Description = Resources.AddCompanyStartNewCompanyCreateDescription,
                Background = new SolidColorBrush(Color.FromRgb(56, 199, 42)),
                Header = Resources.AddCompanyStartNewCompanyCreate,
                IsChecked = operationType == OperationType.CreateNewCompany,
                Operation = OperationType.CreateNewCompany
            }));

            buttons.Add(ViewModelSource.Create(() => new RadioButtonDefinition()
            {
                Description = Resources.AddCompanyStartCompanyConnectDescription,
                Background = new SolidColorBrush(Color.FromRgb(151, 152, 146)),
                Header = Resources.AddCompanyStartCompanyConnect,
                IsChecked = operationType == OperationType.NewCompanyFromDataBase,
                Operation = OperationType.NewCompanyFromDataBase
            }));

            buttons.Add(ViewModelSource.Create(() => new RadioButtonDefinition()
            {
                Description = Resources.AddCompanyStartNewCompanyFromBackupDescription,
                Background = new SolidColorBrush(Color.FromRgb(0, 164, 207)),
                Header = Resources.AddCompanyStartNewCompanyFromBackup,
                IsChecked = operationType == OperationType.NewCompanyFromBackup,
                Operation = OperationType.NewCompanyFromBackup
            }));

            buttons.Add(ViewModelSource.Create(() => new RadioButtonDefinition()
            {
                Description = Resources.AddCompanyStartDemoCompanyDescription,
                Background = new SolidColorBrush(Color.FromRgb(255, 153, 0)),
                Header = Resources.AddCompanyStartDemoCompany,
                IsChecked = operationType == OperationType.DemoCompany,
                Operation = OperationType.DemoCompany
            }));

            // Filtering keeps the original order and drops operations missing from
            // AddCompanyAvailableOperations; if the pre-selected operation is dropped, no
            // remaining button starts checked.
            return buttons.Where(i => addCompanyConfiguration.AddCompanyAvailableOperations.Contains(i.Operation)).ToList();
        }

        /// <summary>
        /// Load dynamic pages
        /// </summary>
        /// <param name="pages"></param>
        private void LoadPages(List<Type> pages)
        {
            // The page lists are List<Type>, which is the exact type the window's
            // UpdatePagesVisibility override requires before it shows or hides pages.
            UpdatePagesVisibility(pages);

            // Clearing first keeps models from piling up when the user goes back and picks another
            // operation. Only the server-data and company-data pages add a model. newDatabasePages
            // therefore yields DServerDataModel then DCompanyDataModel, and demoPages yields
            // DServerDataModel alone.
            Model.CompanyDataList.Clear();
            pages.ForEach(p =>
            {
                if (p == typeof(ServerDataViewModel))
                {
                    Model.CompanyDataList.Add(Model.DServerDataModel);
                }
                else if (p == typeof(CompanyDataViewModel))
                {
                    Model.CompanyDataList.Add(Model.DCompanyDataModel);
                }
            });
        }

        /// <summary>
        /// Świeci ekrany dla wybranej operacji
        /// </summary>
        /// <param name="operation"></param>
        private void SelectPages(OperationType operation)
        {
            // Maps the chosen operation to its page list, header title, close-confirmation text
            // and ServerDataType; an unmatched value changes nothing and leaves earlier settings
            // in place.
            switch (operation)
            {
                case OperationType.CreateNewCompany:
                    // The close-confirmation text joins an operation-specific question and a
                    // shared confirmation line with a newline.
                    SetPages(newDatabasePages, Resources.NewCompany, Resources.CancelCreateNewQuestion + "\n" + Resources.ConfirmCloseText, Administration.Interfaces.ServerDataType.New);
                    break;

                case OperationType.NewCompanyFromDataBase:
                    SetPages(databasePages, Resources.CompanyAdd, Resources.CancelAddNewQuestion + "\n" + Resources.ConfirmCloseText, Administration.Interfaces.ServerDataType.Restore);
                    break;

                case OperationType.NewCompanyFromBackup:
                    SetPages(fromBackupPages, Resources.RestoreCopyToNewCompany, Resources.CancelRestoreQuestion + "\n" + Resources.ConfirmCloseText, Administration.Interfaces.ServerDataType.CreateNewWithBackup);
                    break;

                case OperationType.DemoCompany:
                    SetPages(demoPages, Resources.DemoTitle, Resources.CancelDemoQuestion + "\n" + Resources.ConfirmCloseText, Administration.Interfaces.ServerDataType.Demo);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Set current company structure
        /// </summary>
        /// <param name="pages"></param>
        /// <param name="title"></param>
        /// <param name="closeText"></param>
        /// <param name="type"></param>
        private void SetPages(List<Type> pages, string title, string closeText, ServerDataType type)
        {
            // Pages are applied first, then the header and close text. The ServerDataType is
            // written last onto the shared server-data model, which ServerDataViewModel appears on
            // for every operation.
            LoadPages(pages);
            SetHeaderTitle(title);
            SetConfirmCloseText(closeText);
            Model.DServerDataModel.ServerDataType = type;
        }
    }
}
