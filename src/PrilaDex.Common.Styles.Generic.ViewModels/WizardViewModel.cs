using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.Validations;
using Unity;

namespace PrilaDex.Common.Styles.Generic.ViewModels
{
    /// <summary>
    /// A wizard (such as adding a company): its pages are the WizardPageViewModel registrations of
    /// the container; a page asks the wizard to go on, to show other pages, to change its header or
    /// to ask before closing, and the wizard shows one visible page after another.
    /// </summary>
    public abstract class WizardViewModel : ViewModelBase
    {
        private readonly IUnityContainer container;
        private WizardPageViewModel currentPage;
        private bool isLeftPanelVisible;
        private bool isHeaderVisible;
        private string headerTitle;
        private string confirmCloseText;

        protected WizardViewModel(ISageMessageBoxService sageMessageBoxService, IUnityContainer container)
        {
            SageMessageBoxService = sageMessageBoxService;
            this.container = container;
        }

        protected ISageMessageBoxService SageMessageBoxService { get; }

        public abstract string ProductName { get; }

        public abstract string ProductVersion { get; }

        public ObservableCollection<WizardPageViewModel> Pages { get; } = new ObservableCollection<WizardPageViewModel>();

        public IEnumerable<WizardPageViewModel> VisiblePages => Pages.Where(p => p.IsVisible);

        public WizardPageViewModel CurrentPage
        {
            get => currentPage;
            private set
            {
                if (currentPage != null)
                {
                    currentPage.IsCurrent = false;
                }

                SetProperty(ref currentPage, value, nameof(CurrentPage));
                if (currentPage != null)
                {
                    currentPage.IsCurrent = true;
                    currentPage.IsVisited = true;
                    currentPage.OnShown();
                }
            }
        }

        public bool IsLeftPanelVisible
        {
            get => isLeftPanelVisible;
            set => SetProperty(ref isLeftPanelVisible, value, nameof(IsLeftPanelVisible));
        }

        public bool IsHeaderVisible
        {
            get => isHeaderVisible;
            set => SetProperty(ref isHeaderVisible, value, nameof(IsHeaderVisible));
        }

        public string HeaderTitle
        {
            get => headerTitle;
            set => SetProperty(ref headerTitle, value, nameof(HeaderTitle));
        }

        /// <summary>The question asked before the wizard closes; null closes without asking.</summary>
        public string ConfirmCloseText
        {
            get => confirmCloseText;
            set => SetProperty(ref confirmCloseText, value, nameof(ConfirmCloseText));
        }

        /// <summary>
        /// Takes the pages from a scope of the container of their own (what the container keeps per scope,
        /// such as the wizard's data, the pages of one wizard share) and shows the first visible one.
        /// </summary>
        protected void Init()
        {
            if (container != null)
            {
                foreach (var page in container.CreateChildContainer().ResolveAll<WizardPageViewModel>())
                {
                    AddPage(page);
                }
            }

            CurrentPage = VisiblePages.FirstOrDefault();
        }

        /// <summary>
        /// A page asked to show other pages (data): <paramref name="show"/> shows or hides the
        /// pages of a view model type.
        /// </summary>
        protected virtual void UpdatePagesVisibility(object data, Action<Type, bool> show)
        {
        }

        /// <summary>
        /// Goes to the next visible page when the current page lets it: its checks (ValidateProperties)
        /// leave no error, then the page has saved what was entered and its background work answered true.
        /// The errors that the page's background work set last time are dropped first: the work runs again.
        /// </summary>
        public void GoNext()
        {
            if (CurrentPage == null || !CurrentPage.CanGoNext)
            {
                return;
            }

            ValidationByPropertyAttribute.ClearAllErrors(CurrentPage);
            CurrentPage.ValidateProperties();
            if (CurrentPage.HasErrors || !CurrentPage.DoGoNext())
            {
                return;
            }

            var page = CurrentPage;
            page.OnNext(() =>
            {
                var next = Pages.SkipWhile(p => p != page).Skip(1).FirstOrDefault(p => p.IsVisible);
                if (next != null)
                {
                    CurrentPage = next;
                }
            });
        }

        private void AddPage(WizardPageViewModel page)
        {
            page.NextPageRequested += (s, e) => GoNext();
            page.PagesVisibilityRequested += (s, pages) =>
            {
                UpdatePagesVisibility(pages, (type, visible) =>
                {
                    foreach (var p in Pages.Where(p => p.GetType() == type || type.IsInstanceOfType(p)))
                    {
                        p.IsVisible = visible;
                    }
                });
                RaisePropertyChanged(nameof(VisiblePages));
            };
            page.HeaderTitleRequested += (s, title) => HeaderTitle = title;
            page.ConfirmCloseTextRequested += (s, text) => ConfirmCloseText = text;
            Pages.Add(page);
        }
    }
}
