/*
 * A login form that collects a user name and password, with an option to use the current Windows
 * identity instead. It binds to itself and raises PropertyChanged from its setters so the XAML
 * stays in step. Each PasswordBox change is copied into the password field. Checking
 * IntegratedSecurity fills Username with the Windows account name, and unchecking clears it. The
 * Save and Cancel buttons set the hosting window's DialogResult to true or false, which closes a
 * window opened with ShowDialog; the caller then reads Username, Password and IntegratedSecurity.
 */
using PrilaDex.Common.Styles.Generic.Behaviors;
using PrilaDex.Common.Wpf.Validation.Attributes;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Interaction logic for GetUserCredentials.xaml
    /// </summary>
    public partial class GetUserCredentials : UserControl, INotifyPropertyChanged, ICustomZoomAreas
    {
        private string username;
        private string password;
        /// <summary>
        /// Starts unchecked, so Username stays empty until the user types one or turns on Windows
        /// authentication.
        /// </summary>
        private bool integratedSecurity = false;
        private string headerText = "Wprowadź dane logowania do aplikacji";
        private string loginButtonName;
        /// <summary>
        /// The default of true never survives construction, because the constructor always assigns
        /// its required argument.
        /// </summary>
        private bool allowIntegratedAutentication = true;
        private bool enabledIntegratedAutentication;

        /// <summary>
        /// Metoda inicjalizująca formularza do pobierania informacji o loginie użytkownika
        /// </summary>
        /// <param name="allowIntegratedAutentication">
        /// Czy pokazywać opcję: Uwierzytelnianie systemu Windows
        /// </param>
        /// <param name="enabledIntegratedAutentication">
        /// Z poziomu startuSAV ta opcja powinna być zaznaczona, ponieważ windowsowy login musi być wymagany przy starcie.
        /// -Gdy opcja ta nie jest zaznaczona w startuSavie, istnieje możliwość strzału ochrony.
        /// </param>
        public GetUserCredentials(bool allowIntegratedAutentication, bool enabledIntegratedAutentication=true, string loginButtonName = "Zaloguj")
        {
            InitializeComponent();
            // Binding to itself lets the XAML reach Username, HeaderText and the rest without a
            // separate view model.
            this.DataContext = this;
            // PasswordBox.Password is not a dependency property and cannot be bound in WPF, so the
            // handler copies it by hand.
            this.PasswordBox.PasswordChanged += PasswordBox_PasswordChanged;
            AllowIntegratedAutentication = allowIntegratedAutentication;
            EnabledIntegratedAutentication = enabledIntegratedAutentication;
            LoginButtonName = loginButtonName;
            // Focus is queued at Input priority, so it runs after higher-priority dispatcher work
            // such as layout and loading has finished.
            Dispatcher.BeginInvoke(DispatcherPriority.Input,
                new Action(delegate ()
                {
                    this.UserName.Focus();
                    Keyboard.Focus(this.UserName);

                }));
        }

        public string HeaderText
        {
            get
            {
                return this.headerText;
            }
            set
            {
                // Only a real change raises PropertyChanged here; the other setters in this class
                // notify on every assignment, even with an equal value.
                if (this.headerText != value)
                {
                    this.headerText = value;
                    this.OnPropertyChanged("HeaderText");
                }
            }
        }

        [RequiredAttribute(ErrorMessage = "Nazwa użytkownika nie może być pusta.")]
        public string Username
        {
            get
            {
                return this.username;
            }
            set
            {
                this.username = value;
                this.OnPropertyChanged("Username");
            }
        }

        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
                OnPropertyChanged("Password");
            }
        }

        public bool IntegratedSecurity
        {
            get
            {
                return this.integratedSecurity;
            }
            set
            {
                this.integratedSecurity = value;
                if (this.integratedSecurity)
                {
                    this.Username = WindowsIdentity.GetCurrent().Name;
                }
                else
                {
                    // Unchecking always wipes the name, including one the user had typed before
                    // checking the box.
                    this.Username = "";
                }
                OnPropertyChanged("IntegratedSecurity");
            }
        }


        public string LoginButtonName
        {
            get
            {
                return this.loginButtonName;
            }
            set
            {
                loginButtonName = value;
                OnPropertyChanged("LoginButtonName");
            }
        }

        public bool AllowIntegratedAutentication
        {
            get
            {
                return this.allowIntegratedAutentication;
            }
            set
            {
                this.allowIntegratedAutentication = value;
                OnPropertyChanged("AllowIntegratedAutentication");
            }
        }

        public bool EnabledIntegratedAutentication
        {
            get
            {
                return this.enabledIntegratedAutentication;
            }
            set
            {
                this.enabledIntegratedAutentication = value;
                OnPropertyChanged("EnabledIntegratedAutentication");
            }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Writes the field rather than the Password property, so no PropertyChanged is raised
            // for Password while the user types.
            this.password = PasswordBox.Password;
        }

        private void model_OnSaveSucceed()
        {
            // Setting DialogResult on a window shown with ShowDialog closes it with that result.
            Window.GetWindow(this).DialogResult = true;
        }

        private void OnDialogResultSet(bool? result)
        {
            Window.GetWindow(this).DialogResult = result;
        }

        //
        // This is here because it has a reference to the GUI
        // and it is a generic, only GUI method
        //
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Displays the validation state of the form's fields on screen, then reports true to
            // the hosting window.
            ValidationHelper.ShowErrors(this, true);
            OnDialogResultSet(true);
        }

        public string HeaderInfo { get; set; }
        public string GetHeaderInfo()
        {
            return HeaderInfo;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // A false result closes the dialog and lets the caller tell cancellation apart from a
            // login.
            OnDialogResultSet(false);
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion INotifyPropertyChanged
    }
}
