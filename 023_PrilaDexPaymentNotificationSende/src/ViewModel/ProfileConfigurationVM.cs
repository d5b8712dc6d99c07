/*
 * Drives the editor for payment notification profiles. LoadProfilesAsync fills Profiles from the
 * service and selects the first one. Each change of CurrentProfile replaces EditedProfile with a
 * clone, so edits stay off the listed object until SaveEditedProfile validates them. Saving goes
 * through the service and then copies the values back or adds the new profile. EditMode gates
 * saving and is switched by the edit, cancel and save paths. ProfilesAsDependant is rebuilt from
 * Profiles to offer the names a profile may follow, and deletion is refused for a profile that
 * another one follows.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Styles.Generic.Behaviors;
using PrilaDex.PaymentNotificationSender.Common;
using PrilaDex.PaymentNotificationSender.Interfaces;
using PrilaDex.PaymentNotificationSender.Model;
using PrilaDex.PaymentNotificationSender.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using DelegateCommand = DevExpress.Mvvm.DelegateCommand;

namespace PrilaDex.PaymentNotificationSender.ViewModel
{
    public class ProfileConfigurationVM : BasePropertyChanged
    {
        #region Public props



        public bool EditMode
        {
            get
            {
                return this.editMode;
            }

            set
            {
                this.editMode = value;
                OnPropertyChanged();
                // ViewMode is derived from EditMode and has no setter, so its change must be
                // raised here for bindings to update.
                OnPropertyChanged(nameof(ViewMode));
            }
        }

        public bool ViewMode
        {
            get
            {
                return !EditMode;
            }
        }

        public bool ShowLoadingPanel
        {
            get
            {
                return this.showLoadingPanel;
            }

            set
            {
                this.showLoadingPanel = value;
                OnPropertyChanged();
            }
        }

        public NotificationProfile CurrentProfile
        {
            get
            {
                return this.currentProfile;
            }

            set
            {
                this.currentProfile = value;
                OnPropertyChanged();
                // Every selection change discards unsaved edits, since EditedProfile becomes a
                // fresh clone of the newly selected profile.
                ResetEditedProfile();
            }
        }

        public NotificationProfile EditedProfile
        {
            get
            {
                return this.editedProfile;
            }

            set
            {
                this.editedProfile = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<NotificationProfile> Profiles { get; set; }
        public ObservableCollection<string> ProfilesAsDependant { get; set; }
        public ObservableCollection<NotificationProfile> SelectedProfiles
        {
            // Builds a new snapshot on each read, holding the profiles whose IsSelected is true;
            // adding to or removing from it does not touch Profiles.
            get => new ObservableCollection<NotificationProfile>(this.Profiles.Where(x => x.IsSelected));
        }

        #endregion

        #region Fields

        private bool editMode;
        private bool showLoadingPanel;
        private NotificationProfile currentProfile;
        private NotificationProfile editedProfile;

        private IUnityContainer container;
        private IShellNavigator shellNavigator;

        public IShowMessage showMessage;
        public IPaymentNotificationService paymentNotificationService;

        #endregion
        public DelegateCommand SaveCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }
        public DelegateCommand EditCommand { get; set; }
        public DelegateCommand PreviewTemplateCommand { get; set; }

        public ProfileConfigurationVM(IUnityContainer container, IShellNavigator shellNavigator, IShowMessage showMessage, IPaymentNotificationService paymentNotificationService)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
            this.showMessage = showMessage;
            this.paymentNotificationService = paymentNotificationService;

            EditMode = false;
            this.Profiles = new ObservableCollection<NotificationProfile>();
            ProfilesAsDependant = new ObservableCollection<string>();
            EditedProfile = null;
            // Save can run only while editing; Edit just switches the mode, because EditedProfile
            // is already a clone ready for changes.
            SaveCommand = new DelegateCommand(SaveEditedProfile, () => EditMode);
            this.EditCommand = new DelegateCommand(() => EditMode = true);
            // Leaving edit mode re-clones CurrentProfile, which throws away both edits to an
            // existing profile and an unsaved new one.
            this.CancelCommand = new DelegateCommand(() => { EditMode = false; ResetEditedProfile(); });
            PreviewTemplateCommand = new DelegateCommand(PreviewTemplate);
        }

        /// <summary>
        /// Replaces the edited template with the whole file text; a missing path is ignored
        /// silently and read errors are shown in full, and only EditedProfile changes until a save.
        /// </summary>
        public void ChangeTemplate(string file)
        {
            try
            {
                if (File.Exists(file))
                {
                    EditedProfile.TemplateHtml = File.ReadAllText(file);
                }
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.ToString());
            }
        }

        private void ResetProfilesAsDependant()
        {
            ProfilesAsDependant.Clear();
            // The empty first entry means no predecessor, and the names follow sorted by Name, so
            // profiles B and A give "", A, B.
            ProfilesAsDependant.Add("");
            foreach (NotificationProfile item in Profiles.OrderBy(x => x.Name))
            {
                ProfilesAsDependant.Add(item.Name);
            }
        }

        public async Task LoadProfilesAsync()
        {
            ShowLoadingPanel = true;
            Profiles.Clear();
            // The service call runs on a background task, while Profiles is filled after the await
            // on the calling context.
            foreach (NotificationProfile item in await Task.Run(() => paymentNotificationService.GetProfiles()))
            {
                Profiles.Add(item);
            }
            ResetProfilesAsDependant();
            // Selecting the first profile triggers ResetEditedProfile; with an empty result
            // CurrentProfile keeps its previous value.
            if (Profiles.Count > 0)
            {
                this.CurrentProfile = Profiles[0];
            }
            ShowLoadingPanel = false;
        }

        public void NewProfile()
        {
            // A profile with Id 0 is an unsaved new one, so repeating the action keeps the edits
            // already made to it.
            if (EditedProfile != null && EditedProfile.Id == 0)
            {
                return; //Aktualnie edytowany profil już służy do dodawania nowego profilu
            }
            NotificationProfile p = new NotificationProfile
            {
                Name = "Nowy profil",
                IsActive = true,
                DueDays = 1
            };

            // Rebuilt without dropping any name, since the new profile may follow any existing
            // one; it joins Profiles only when saved.
            this.ResetProfilesAsDependant();
            EditedProfile = p;
            EditMode = true;
        }

        public void DeleteProfiles()
        {
            if (showMessage.ShowQuestion("Czy usunąć zaznaczne profile powiadomień?", this) == MessageResult.Yes)
            {
                // ToList takes a fixed copy because Profiles shrinks inside the loop.
                foreach (NotificationProfile p in SelectedProfiles.ToList())
                {
                    // The check uses the current Profiles, so order matters: with B following A
                    // and both selected, deleting B first frees A, while visiting A first refuses
                    // it.
                    if (!CanRemoveProfile(p, out string message))
                    {
                        showMessage.ShowWarning(string.Format("Profil {0} nie może być usunięty.\n\n{1}", p.Name, message));
                        continue;
                    }
                    //Teraz moge usunąć
                    try
                    {
                        // Profiles loses the entry only when the service reports success; a thrown
                        // error is shown and the loop moves on to the next profile.
                        if (paymentNotificationService.DeleteProfile(p))
                        {
                            Profiles.Remove(p);
                        }

                    }
                    catch (Exception ex)
                    {
                        this.showMessage.ShowError(string.Format("Błąd przy usuwaniu profilu {0}.\n\n{1}", p.Name, ex.ToString()), this);
                    }

                }
                // Reselecting resets EditedProfile; if every profile was removed, CurrentProfile
                // still refers to a deleted one.
                if (Profiles.Count > 0)
                {
                    CurrentProfile = this.Profiles[0];
                }
            }


        }

        private bool CanRemoveProfile(NotificationProfile profile, out string message)
        {
            List<string> errors = new List<string>();

            // Blocked when another profile names this one as its predecessor, matched by exact
            // name, so profile B with Dependant A blocks deleting A.
            if (Profiles.Any(x => x.Id != profile.Id && x.Dependant == profile.Name))
            {
                errors.Add("Profil występuje w polu Następuje po w innych profilach");
            }
            message = string.Join("\n", errors);
            return errors.Count == 0;
        }

        private void ResetEditedProfile()
        {
            this.ResetProfilesAsDependant();

            // The current profile's own name is dropped so it cannot be chosen as its own
            // predecessor; First needs CurrentProfile to be non-null and its name to be present.
            string itemToRemove = ProfilesAsDependant.First(x => x == CurrentProfile.Name);
            ProfilesAsDependant.Remove(itemToRemove);

            // Editing a clone keeps CurrentProfile and the list untouched until a save copies the
            // values back.
            this.EditedProfile = (NotificationProfile)CurrentProfile.Clone();
        }

        private void PreviewTemplate()
        {
            try
            {
                TemplatePreviewView control = container.Resolve<TemplatePreviewView>();
                // Passes EditedProfile, so the preview shows unsaved template changes; the title's
                // @profile@ placeholder is replaced with the edited name.
                control.VM.NotificationProfile = this.EditedProfile;
                this.shellNavigator.ShowView(() => control);
                ViewHelper.SetTitle(control, Consts.TEMPLATE_PREVIEW_TITLE.Replace("@profile@", this.EditedProfile.Name));
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message);
            }
        }

        private void SaveEditedProfile()
        {
            try
            {
                if (ValidateProfile(EditedProfile))
                {
                    // Taken before the save call, so the branch below follows whether the profile
                    // was new when Save was pressed.
                    bool isNew = EditedProfile.Id == 0;
                    if (paymentNotificationService.SaveProfile(EditedProfile, CurrentProfile))
                    {
                        // Runs before CurrentProfile is updated, so CurrentProfile.Name is still
                        // the selected profile's name; each profile following it is re-pointed to
                        // the edited name and saved on its own.
                        foreach (var profile in Profiles)
                        {
                            if (!string.IsNullOrEmpty(profile.Dependant) && profile.Dependant == CurrentProfile.Name)
                            {
                                profile.Dependant = EditedProfile.Name;
                                paymentNotificationService.SaveProfile(profile, null);
                            }
                        }

                        this.EditMode = false;

                        if (!isNew)
                        { //Było edytowanie istniejącego profilu
                            // Values are copied into the existing instance rather than replacing
                            // it, so the same object stays in Profiles and stays selected.
                            CurrentProfile.Id = EditedProfile.Id;
                            CurrentProfile.Name = EditedProfile.Name;
                            CurrentProfile.IsActive = EditedProfile.IsActive;
                            CurrentProfile.DueDays = EditedProfile.DueDays;
                            CurrentProfile.Dependant = EditedProfile.Dependant;
                            CurrentProfile.TemplateHtml = EditedProfile.TemplateHtml;
                            CurrentProfile.EmailBCC = EditedProfile.EmailBCC;
                            CurrentProfile.EmailCC = EditedProfile.EmailCC;
                            CurrentProfile.SendInvoice = EditedProfile.SendInvoice;
                            return;
                        }
                        // The edited object itself joins the list; assigning CurrentProfile then
                        // clones it again into EditedProfile and rebuilds the predecessor names.
                        Profiles.Add(EditedProfile);
                        CurrentProfile = EditedProfile;
                    }
                }
            }
            catch (Exception ex)
            {
                this.showMessage.ShowError(string.Format("Błąd przy zapisywaniu profilu {0}.\n\n{1}", EditedProfile.Name, ex.ToString()));
            }
        }

        private bool ValidateProfile(NotificationProfile p)
        {
            List<string> errorList = new List<string>();
            // Starts from the profile's own error summary; an empty one means its own checks
            // passed.
            string errors = p.Error;

            // Names must be unique among other profiles; a new profile has Id 0, so a new profile
            // named A clashes with an existing A of Id 5.
            if (Profiles.Any(x => x.Name == p.Name && x.Id != p.Id))
            {
                errorList.Add("Nazwa musi byc unikalna. Istnieje już profil o nazwie " + p.Name + ".");
                // When the summary was empty, a generic heading is set so the error block below
                // still runs.
                errors = String.IsNullOrEmpty(errors) ? "Dane profilu są nieprawidłowe." : errors;
            }

            // Dependant is normalized to a trimmed string, with null becoming empty, before it is
            // checked and saved.
            p.Dependant = String.IsNullOrEmpty(p.Dependant) ? "" : p.Dependant.Trim();
            // A non-empty predecessor must be the exact name of another profile, so a profile
            // cannot follow itself or an unknown name.
            if (!string.IsNullOrEmpty(p.Dependant) && !Profiles.Any(x => x.Name == p.Dependant && x.Id != p.Id))
            {
                errorList.Add("Nie istnieje zdefiniowany profil o nazwie " + p.Dependant + ".");
                errors = String.IsNullOrEmpty(errors) ? "Dane profilu są nieprawidłowe." : errors;
            }

            if (!String.IsNullOrEmpty(errors))
            { //Jeżeli jest cokolwiek do pokazania...
                // Per-field messages come from the profile's string indexer, and empty ones are
                // filtered out before joining.
                errorList.Add(p["Name"]);
                errorList.Add(p["TemplateHtml"]);
                errorList.Add(p["EmailCC"]);
                errorList.Add(p["EmailBCC"]);
                string tmp = string.Join("\n", errorList.Where(x => !string.IsNullOrEmpty(x)));

                // Shows the heading, a blank line, then each message on its own line, and blocks
                // the save.
                showMessage.ShowError(errors + "\n\n" + tmp);
                return false;
            }

            return true;
        }




    }
}
