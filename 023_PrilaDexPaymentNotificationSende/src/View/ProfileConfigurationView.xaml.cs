/*
 * Edits payment notification profiles in a grid, with toolbar New and Delete commands bound to the
 * view model, a choice of HTML template file, and prompts about unsaved edits. Both commands run
 * only in view mode, and Delete also needs at least one selected profile. On load it initializes
 * the notification service if that has not happened yet. If initialization fails it shows an error
 * and does not load profiles; otherwise profiles load asynchronously. Leaving a grid row or
 * closing the settings asks whether to save when in edit mode, then always leaves edit mode.
 */
using DevExpress.Xpf.Grid;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.Common.Events;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Services.Core;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Localization;
using PrilaDex.PaymentNotificationSender.ViewModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Mvvm;
using Microsoft.Win32;
using PrilaDex.Common.Controls.Dialogs;
using MessageResult = PrilaDex.Common.Interfaces.MessageResult;
using DevExpress.Xpf.Editors;

namespace PrilaDex.PaymentNotificationSender.View {
    /// <summary>
    /// Logika interakcji dla klasy ProfileConfigurationView.xaml
    /// </summary>
    public partial class ProfileConfigurationView : System.Windows.Controls.UserControl, IHmfSettings {
        readonly ProfileConfigurationVM VM;
        /// <summary>
        /// One dialog instance serves every template choice; the title and filter are set again
        /// before each show.
        /// </summary>
        OpenFileDialog ofd;

        public List<ICommandPlugin<object>> MenuToolbarCommands;
        public ICommand NewCommand { get; set; }
        public ICommand DeleteCommand { get; set; }

        public ProfileConfigurationView(ProfileConfigurationVM VM) {
            InitializeComponent();
            this.VM = VM;

            DataContext = VM;
            ofd = new OpenFileDialog();

            MenuToolbarCommands = new List<ICommandPlugin<object>>();

            // The can-execute lambda reads VM.ViewMode each time it is queried, so New is
            // unavailable while a profile is being edited.
            NewCommand = new DelegateCommand(VM.NewProfile,(() => VM.ViewMode));
            // With two selected profiles in view mode this is enabled; with none, or in edit mode,
            // it is disabled.
            DeleteCommand = new DelegateCommand(VM.DeleteProfiles, (() => VM.SelectedProfiles.Count > 0 && VM.ViewMode));

            MenuToolbarCommands.Add(new GesturedCommandWrapperPlugin<object>(NewCommand, () => true, () => true) {
                ToolbarTipContent = "Nowy profil",
                HeaderInfo = "Nowy",
                ImageSourceName = "AddIcon2"
            });
            MenuToolbarCommands.Add(new GesturedCommandWrapperPlugin<object>(DeleteCommand, () => true, () => true) {
                ToolbarTipContent = "Usuń zaznaczone profile",
                HeaderInfo = "Usuń zaznaczone",
                ImageSourceName = "DeleteIcon"
            });

            toolbarButtons.ItemsSource = MenuToolbarCommands;
        }

        private void ChangeTemplateBtn_Click(object sender, RoutedEventArgs e) {
            ofd.Title = "Wybierz plik szablonu";
            ofd.Filter = "Pliki html|*.html;*.htm|Wszystkie pliki|*.*";
            // GetValueOrDefault turns a null dialog result into false, so the template changes
            // only on a confirmed choice.
            if (ofd.ShowDialog().GetValueOrDefault()) {
                VM.ChangeTemplate(ofd.FileName);
            }
        }

        private void view_FocusedRowChanging(object sender, CanceledEventArgs e) {
            // Only a row that actually exists at the old handle triggers the save prompt; the grid
            // is refreshed either way.
            if(MainGrid.GetRow(e.OldRowHandle) != null) {
                SaveDataIfEdit();
            }
            MainGrid.RefreshData();
        }

        private void SaveDataIfEdit() {
            //If profile is edited, ask and save changes if answer is YES
            if (VM.EditMode && VM.showMessage.ShowQuestion("Czy zapisać zmiany w edytowanym profilu?", null) == MessageResult.Yes) {
                VM.SaveCommand.Execute(null);
            }
            // Edit mode is cleared after Yes, after No, and when not editing, so declined changes
            // are dropped and not asked about again.
            VM.EditMode = false;
        }

        public bool OnCloseSettings() {
            SaveDataIfEdit();
            // Returning true never blocks closing the settings.
            return true;
        }

        private void MainCtrl_Loaded(object sender, RoutedEventArgs e) {
            if (!VM.paymentNotificationService.IsInitialized) {
                VM.paymentNotificationService.InitializeDataObjects();
                // Checked again because initialization may fail without throwing.
                if (!VM.paymentNotificationService.IsInitialized) {
                    VM.showMessage.ShowError("Wystąpił błąd przy inicjalizacji modułu.");
                    return;
                }
            }
            VM.LoadProfilesAsync();
        }

        private void Combo_ProfileDependant_PopupOpening(object sender, OpenPopupEventArgs e) {
            // In view mode the popup is cancelled, so profile-dependent combos can change values
            // only while editing.
            if (VM.ViewMode) {
                e.Cancel = true;
                e.Handled = true;
            }
        }
    }
}
