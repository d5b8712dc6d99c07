using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.Validations;

namespace PrilaDex.Common.Styles.Generic.ViewModels
{
    /// <summary>
    /// One page of a wizard (such as adding a company). The page says whether the wizard may go back,
    /// go on, cancel or close, runs its work when Next is pressed (NextBackgroundOperation), and asks
    /// the wizard that hosts it to go on, to show other pages or to change its header through the
    /// Request* events.
    /// </summary>
    public class WizardPageViewModel : ViewModelBase
    {
        private bool isBusy;
        private string busyMessage;
        private bool backButtonVisibility = true;
        private string nextButtonText;

        public WizardPageViewModel(ISageMessageBoxService sageMessageBoxService, bool isVisible)
        {
            SageMessageBoxService = sageMessageBoxService;
            IsVisible = isVisible;
        }

        /// <summary>The wizard is asked to show the next page.</summary>
        public event EventHandler NextPageRequested;

        /// <summary>The wizard is asked to show only the pages of these view model types, in this order.</summary>
        public event EventHandler<IList<Type>> PagesVisibilityRequested;

        /// <summary>The wizard is asked to show this header title.</summary>
        public event EventHandler<string> HeaderTitleRequested;

        /// <summary>The wizard is asked to ask this question before it closes.</summary>
        public event EventHandler<string> ConfirmCloseTextRequested;

        protected ISageMessageBoxService SageMessageBoxService { get; }

        /// <summary>Whether the page takes part in the wizard.</summary>
        public bool IsVisible { get; set; }

        /// <summary>Whether the page has been shown before.</summary>
        public bool IsVisited { get; set; }

        /// <summary>Whether the page is the one the wizard shows now.</summary>
        public bool IsCurrent { get; set; }

        public virtual string Title => string.Empty;

        public virtual bool CanCancel => true;

        /// <summary>Whether the wizard may close; null leaves it to the wizard.</summary>
        public virtual bool? CanClose => null;

        public virtual bool CanGoBack => true;

        public virtual bool CanGoNext => !IsBusy;

        public bool BackButtonVisibility
        {
            get => backButtonVisibility;
            set => SetProperty(ref backButtonVisibility, value, nameof(BackButtonVisibility));
        }

        /// <summary>The text of the Next button; null keeps the wizard's own.</summary>
        public string NextButtonText
        {
            get => nextButtonText;
            set => SetProperty(ref nextButtonText, value, nameof(NextButtonText));
        }

        /// <summary>Whether a long operation of the page runs now.</summary>
        public bool IsBusy
        {
            get => isBusy;
            private set => SetProperty(ref isBusy, value, nameof(IsBusy));
        }

        /// <summary>The text shown while a long operation runs.</summary>
        public string BusyMessage
        {
            get => busyMessage;
            private set => SetProperty(ref busyMessage, value, nameof(BusyMessage));
        }

        /// <summary>Called when Next is pressed; false keeps the wizard on this page.</summary>
        public virtual bool DoGoNext()
        {
            return true;
        }

        /// <summary>Runs the page's checks; the errors are set on its properties.</summary>
        public virtual void ValidateProperties()
        {
            Validate();
        }

        /// <summary>Whether a [ValidationByProperty] property of the page holds an error (see ValidateProperties).</summary>
        public bool HasErrors => GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Any(p => p.IsDefined(typeof(ValidationByPropertyAttribute), true) && !string.IsNullOrEmpty(ValidationByPropertyAttribute.ErrorOf(this, p.Name)));

        /// <summary>Prepares the page before it is shown.</summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>Writes what was entered on the page into the wizard's model.</summary>
        protected virtual void Save()
        {
        }

        /// <summary>
        /// Gives the work to run in the background when Next is pressed (true: go on) and the message
        /// to show meanwhile.
        /// </summary>
        protected virtual void NextBackgroundOperation(ref Func<bool> func, ref string msg)
        {
        }

        /// <summary>
        /// Gives the work to run in the background when Next is pressed (true: go on); the work
        /// reports its progress through <paramref name="setProgress"/>.
        /// </summary>
        protected virtual void NextBackgroundOperation(ref Func<bool> func, Action<string> setProgress)
        {
            string msg = null;
            NextBackgroundOperation(ref func, ref msg);
            if (msg != null)
            {
                setProgress(msg);
            }
        }

        /// <summary>
        /// Lets the view show again the errors set on the page's [ValidationByProperty] properties.
        /// </summary>
        protected void Validate()
        {
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                         .Where(p => p.IsDefined(typeof(ValidationByPropertyAttribute), true)))
            {
                RaisePropertyChanged(property.Name);
            }
        }

        /// <summary>Runs <paramref name="operation"/> in the background while the page shows <paramref name="message"/>.</summary>
        protected void StartLongOperation(string message, Action operation)
        {
            BusyMessage = message;
            IsBusy = true;
            Task.Run(operation).ContinueWith(_ =>
            {
                IsBusy = false;
                BusyMessage = null;
            });
        }

        /// <summary>The wizard shows the page: the page prepares itself.</summary>
        internal void OnShown()
        {
            Initialize();
        }

        /// <summary>
        /// Next was pressed and the page let it (DoGoNext): the page writes what was entered, then runs
        /// its background work; <paramref name="goOn"/> is called when that work answers true, or at once
        /// when the page has none.
        /// </summary>
        internal void OnNext(Action goOn)
        {
            Save();
            Func<bool> func = null;
            NextBackgroundOperation(ref func, message => BusyMessage = message);
            if (func == null)
            {
                goOn();
                return;
            }

            IsBusy = true;
            var scheduler = SynchronizationContext.Current != null
                ? TaskScheduler.FromCurrentSynchronizationContext()
                : TaskScheduler.Current;
            Task.Run(func).ContinueWith(task =>
            {
                IsBusy = false;
                BusyMessage = null;
                if (task.Status == TaskStatus.RanToCompletion && task.Result)
                {
                    goOn();
                }
            }, scheduler);
        }

        protected void GoToNextPage()
        {
            NextPageRequested?.Invoke(this, EventArgs.Empty);
        }

        protected void UpdatePagesVisibility(IList<Type> pages)
        {
            PagesVisibilityRequested?.Invoke(this, pages);
        }

        protected void SetHeaderTitle(string title)
        {
            HeaderTitleRequested?.Invoke(this, title);
        }

        protected void SetConfirmCloseText(string text)
        {
            ConfirmCloseTextRequested?.Invoke(this, text);
        }
    }
}
