using System.Collections.Generic;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    using Unity;
    using Services;
    using System;
    using System.Windows;
    using BusinessLayer.Models;
    using PrilaDex.Administration.Interfaces;
    using PrilaDex.App.Interfaces;
    using PrilaDex.Common.Styles.Generic.ViewModels;
    using PrilaDex.Common.Styles.Generic.Services;
    using Resources = Properties.Resources;

    /// <summary>
    /// Okno dodawania nowej firmy. WizardViewModel
    /// </summary>
    public class AddCompanyWindowViewModel : WizardViewModel
    {
        /// <summary>
        /// Informacje o aplikacji
        /// </summary>
        private IApplicationInfo applicationInfo;

        /// <summary>
        /// Kontener zarejestrowanych instancji
        /// </summary>
        private IUnityContainer container;

        /// <summary>
        /// konstruktor klasy AddCompanyWindowViewModel
        /// </summary>
        public AddCompanyWindowViewModel()
            : this(null, null)
        {
        }

        /// <summary>
        /// konstruktor klasy AddCompanyWindowViewModel
        /// </summary>
        /// <param name="container">Kontener obiektów</param>
        public AddCompanyWindowViewModel(IUnityContainer container)
            : this(null, container)
        {
        }

        /// <summary>
        /// Wszystkie obsługiwane strony
        /// </summary>
        private List<Type> allPages = new List<Type> { typeof(AddCompanyStartViewModel), typeof(ServerDataViewModel), typeof(CompanyDataViewModel), typeof(CompanyLicenseRegistrationViewModel), typeof(BackupDataViewModel), typeof(DatabaseNamesViewModel), typeof(DemoDatabaseNameViewModel), typeof(CompanySummaryViewModel) };

        /// <summary>
        /// konstruktor klasy AddCompanyWindowViewModel
        /// </summary>
        /// <param name="container">Kontener obiektów</param>
        public AddCompanyWindowViewModel(ISageMessageBoxService sageMessageBoxService, IUnityContainer container)
            : base(sageMessageBoxService, container)
        {
            // Kept in a field because the base class only receives the container. The
            // parameterless constructors pass null here.
            this.container = container;
            Init();
        }

        /// <summary>
        /// Model danych
        /// </summary>
        public virtual AddCompanyData Model { get; set; }

        /// <summary>
        /// Nazwa produktu
        /// </summary>
        public override string ProductName
        {
            // An empty product name and version are returned on purpose for this window.
            get { return ""; }
        }

        /// <summary>
        /// Wersja produktu
        /// </summary>
        public override string ProductVersion
        {
            get { return ""; }
        }

        /// <summary>
        /// Uaktualnienie widzialności stron
        /// </summary>
        /// <param name="data"></param>
        /// <param name="show"></param>
        protected override void UpdatePagesVisibility(object data, Action<Type, bool> show)
        {
            // Only an exact List<Type> is accepted; other values, including subclasses, leave page
            // visibility unchanged.
            if (data == null || data.GetType() != typeof(List<Type>))
            {
                return;
            }

            // Both the left panel and the header are turned on whenever a page list is applied.
            IsLeftPanelVisible = true;
            IsHeaderVisible = true;

            // Every known page is shown or hidden. A type in the list but not in allPages is never
            // shown.
            allPages.ForEach(p => show(p, (data as List<Type>).Contains(p)));
        }
    }
}
