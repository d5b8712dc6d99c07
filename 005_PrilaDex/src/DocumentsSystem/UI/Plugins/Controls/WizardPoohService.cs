/*
 * Provides a wizard step in which the user says whether they use the "Między firmami" service and,
 * if so, enters a login and password. The credential fields start read-only because rbNotUsePooh
 * is checked at start, and choosing rbUsePooh unlocks them. When the wizard moves on,
 * AfterNextStepClicked validates the choice and checks the credentials through FortePoohService.
 * On success it publishes the settings as a string dictionary through the GetSMFData event. The
 * register button fetches company and licence data through the CompanyAndLicenceData delegate and
 * opens the registration URL returned by FortePoohService.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Plugins.Controls
{
    using PrilaDex.DocumentsSystem.Services.Facades;
    using PrilaDex.UI;
    using Symfonia.Common.Defs;
    using Symfonia.Common.Subjects.Company;
    using Symfonia.Common.Licencing;

    /// <summary>
    /// Formularz pozwalający na zalogowanie sie do POOH-a lub rejestrację
    /// </summary>
    public partial class WizardPoohService : UserControl, IWizardStepSMFControl
    {
        // Firma do rejestracji
        public NotifyOutEventHandler<ICompany, ILicence> CompanyAndLicenceData;
       

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public WizardPoohService()
        {
            InitializeComponent();
            // The tooltip needs lblImage, so it is attached only after InitializeComponent has
            // created the controls.
            SetLabelTooltip();
        }

        /// <summary>
        /// Metoda ustawia tooltip dla checkboxa o rejestracji jednego loginu dla wszystkich użytkowników
        /// </summary>
        public void SetLabelTooltip()
        {
            String Message = "Wybranie opcji spowoduje że wszyscy użytkownicy będą" + Environment.NewLine + 
                                "korzystać ze wspólnego loginu do serwisu" + Environment.NewLine + 
                                Environment.NewLine + 
                                "W przypadku odznaczenia danej opcji, podany login" + Environment.NewLine + 
                                "zostanie przypisany tylko do użytkownika Admin";
            
            // A new ToolTip is created on each call and attached to lblImage, the information icon
            // placed beside the one-account check box.
            var t = new ToolTip();
            t.SetToolTip(this.lblImage, Message);
        }

        /// <summary>
        /// Metoda determinuje czy logowanie do POOH-a powinno zostac wykonane
        /// </summary>
        /// <returns></returns>
        public bool AfterNextStepClicked()
        {
            // When rbNotUsePooh is chosen, nothing is validated and true is returned; only the
            // rbUsePooh path checks anything.
            bool result = true;
            // Errors from a previous attempt are cleared first, so only the current problems are
            // flagged.
            errProvider.Clear();
            if ((!rbUsePooh.Checked) && (!rbNotUsePooh.Checked))
            {
                errProvider.SetError(rbUsePooh, "Nie wybrano żadnej opcji");
                errProvider.SetError(rbNotUsePooh, "Nie wybrano żadnej opcji");
                result = false;
                return result;
            }
            else
            {
                if (rbUsePooh.Checked)
                {
                    // Login and password are checked separately, so both empty fields are flagged
                    // in one pass.
                    if (string.IsNullOrEmpty(this.tbLogin.Text))
                    {
                        errProvider.SetError(this.tbLogin, "Login użytkownika nie został wprowadzony");
                        result = false;
                    }
                    if (string.IsNullOrEmpty(this.tbPassword.Text))
                    {
                        errProvider.SetError(this.tbPassword, "Hasło użytkownika nie zostało wprowadzone");
                        result = false;
                    }

                    // The service is asked only when both fields are filled.
                    if (!string.IsNullOrEmpty(this.tbPassword.Text) && !string.IsNullOrEmpty(this.tbLogin.Text))
                    {                        
                        try
			            {
                            // The credential check runs inside a WaitCursorScope, which is
                            // disposed when the block ends, even if the call throws.
                            using (new WaitCursorScope(this))
                            {
                                IResult rs = FortePoohService.CheckPoohCredentials(this.tbLogin.Text, this.tbPassword.Text);
                                if (!rs.Success)
                                {
                                    errProvider.SetError(this.tbLogin, "Nieprawidłowe nazwa użytkownika lub hasło do serwisu");
                                    errProvider.SetError(this.tbPassword, "Nieprawidłowe nazwa użytkownika lub hasło do serwisu");
                                    result = false;
                                }
                                else
                                {
                                    // On success the settings go out as strings, and bool.ToString
                                    // gives "True" or "False". With the check box ticked, the
                                    // dictionary holds usePooh=True, hasAccount=True and
                                    // oneAccountToAll=True, plus the login and password as typed.
                                    bool useIt = true;
                                    bool hasAcc = true;
                                    Dictionary<string, string> dict = new Dictionary<string, string>();
                                    dict.Add("usePooh", useIt.ToString());
                                    dict.Add("hasAccount", hasAcc.ToString());
                                    dict.Add("oneAccountToAll", this.cbOneAccountForAl.Checked.ToString());
                                    dict.Add("login", this.tbLogin.Text);
                                    dict.Add("password", this.tbPassword.Text);

                                    GetSMFDataList(dict);
                                }
                            }                            
			            }
			            catch (Exception)
			            {
                            // Any exception from the check or from a GetSMFData handler makes the
                            // step fail without setting an error message.
                            result = false;			                
			            }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Zdarzenie wywoływane po poprawnej weryfikacji danych logowania do serwisu POOH
        /// </summary>
        public event NotifyEventHandler<Dictionary<string,string>> GetSMFData;

        public void GetSMFDataList(Dictionary<string, string> smfData)
        {
            // Handlers run only when subscribed; with none, the data goes nowhere and
            // AfterNextStepClicked still returns true.
            if (this.GetSMFData != null) GetSMFData(smfData);
        }

        /// <summary>
        /// Zmiana stanu na aktywny UsePoohRadioButtonu spowoduje modyfikację
        /// pozostałych kontrolek wystepujących na panelu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbUsePooh_CheckedChanged(object sender, EventArgs e)
        {
            // Radio buttons in one container exclude each other, so this handler also runs when
            // rbNotUsePooh takes the check, and it locks the fields again while keeping any typed
            // text.
            var useChoice = (RadioButton)sender;
            // Jeżeli radio był zaznaczony to odblokowywane sa wszystkie kontrolki
            if (useChoice != null)
            {
                if (useChoice.Checked)
                {                    
                    this.cbOneAccountForAl.Enabled = true;
                    this.tbLogin.ReadOnly = false;
                    this.tbPassword.ReadOnly = false;                   
                }
                else
                {                    
                    cbOneAccountForAl.Enabled = false;
                    tbLogin.ReadOnly = true;
                    tbPassword.ReadOnly = true;
                }
            }

        }

        /// <summary>
        /// No work is done here; rbUsePooh_CheckedChanged covers both transitions.
        /// </summary>
        private void rbNotUsePooh_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void btnRegisterInSMF_Click(object sender, EventArgs e)
        {
            this.joinToSMF();
        }

        /// <summary>
        /// Metoda rejestruje nową firmę w serwisie pooh
        /// </summary>
        private void joinToSMF()
        {
            string url;
            ICompany company;
            ILicence licence;
            // CompanyAndLicenceData must be assigned before the button is clicked, because it is
            // invoked without a null check; it fills company and licence through out parameters.
            CompanyAndLicenceData(out company, out licence);
            IResult response = FortePoohService.GetRegistrationURL(company, licence, out url);
            // When the result returned by Messenger.ShowResult reports an error, no URL is opened.
            if (Messenger.ShowResult(response).Error)
                return;

            // Process.Start hands the URL to the system to open.
            Process.Start(url);
        }
    }
}
