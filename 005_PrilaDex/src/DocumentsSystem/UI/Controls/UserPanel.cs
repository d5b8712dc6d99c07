using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.Puchatek.AppClient;
using Symfonia.Common.Defs;
using Symfonia.Common.UI.Controls;
using Symfonia.Common.Users;
using PrilaDex.UI;
using PrilaDex.DocumentsSystem.UI.Resources;
using PrilaDex.Tools;
using Symfonia.Common.Users.UI;
using SymfoniaAdministrationUserElement = PrilaDex.DocumentsSystem.Services.ListedTypes.LorvomexAdministrationUser.LorvomexAdministrationUserElement;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.UI.Controls;
using Symfonia.Common.Subjects.BankingInfos;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
#pragma warning disable CS8632

    /// <summary>
    /// Kontrolka do edycji danych użytkowników.
    /// </summary>
    public partial class UserPanel : UserControl, IHelpInfo, IAskBeforeClosing, IListedDetailedControl, ISizeControlledElement
    {
        IPersonalizedUser user = null;
        NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshAction = null;
        bool unsavedChanges = false;
        TabPage editedTab = null;

        public UserPanel() : base()
        {
            _InitializeFromResources();
            // editedTab starts at the initially selected tab, so edits made before any tab switch
            // are saved for that tab.
            this.editedTab = tcMain.SelectedTab;
            this.userBankAccountsPerms.ElementsKinds.Clear();
            // The bank-account grid lists only elements of the company bank-accounts dictionary.
            userBankAccountsPerms.ElementsKinds.Add(new CIdentifier(FCompanyBankAccounts.DictGuid));
            this.userBankAccountsPerms.Grid.MouseClick += OnGridPermissionMouseClick;
        }

        /// <summary>
        /// The setter never stores null: a null value is replaced by a new empty PersonalizedUser,
        /// so code reading User.Id does not need a null check.
        /// </summary>
        IPersonalizedUser User
        {
            get { return user; }
            set
            {
                if (value == null)
                    user = new PersonalizedUser();
                else
                    user = value;
            }
        }

        /// <summary>
        /// Flaga wskazująca na to, że aktualny użytkownik został zmieniony po ostatnim zapisaniu
        /// </summary>
        public bool HasUnsavedChanges
        {
            get { return unsavedChanges; }
            set //NOPMD
            {
                unsavedChanges = value;
            }
        }

        /// <summary>
        /// Metoda inicjuje (lub ponownie inicjuje) kontrolkę na podstawie danych pod podanym
        /// identyfikatorem (<paramref name="userId"/>). Gdy użytkownik ma niezapisane zmiany i
        /// wskazuje jeden z nich, czy chce zapisać zmiany przed wczytaniem nowych danych (oraz
        /// <paramref name="userId"/> jest podany), nie ingeruje w dane w kontrolce, a zwraca
        /// <b>false</b> w parametrze wyjściowym <paramref name="userHasChanged"/>. Gdy jednak
        /// wskazuje, by zmiany zapisać i poleceniem zapisania zmian jest wywołanie tej metody, reaguje
        /// odpowiednio i inicjalizuje kontrolkę.
        /// </summary>
        /// <param name="userId">Identyfikator użytkownika, którego dane maja być wczytane do
        /// kontrolki. Gdy jego wartość <b>cref="null"</b> nowy użytkownik nie jest wczytywany.</param>
        /// <param name="refreshAction">Procedura obsługi zdarzenia z interfejsu
        /// <b>IListedDetailedControl</b> podana jako parametr do metody wywołującej.</param>
        /// <param name="userHasChanged">Flaga informująca czy dane znajdujące się w kontrolce
        /// zostały zastąpione danymi innego użytkownika.</param>
        /// <returns><b>cref="IResult"</b> operacji.</returns>
        public IResult EditUser(System.Guid? userId, NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshAction, out bool userHasChanged)
        {
            CResult result = new CResult("UserPanel.SetUser");
            this.refreshAction = refreshAction;
            userHasChanged = false;
            try
            {
                _InitializeFromPermissions();
                // The prompt appears only when a user is loaded and has pending changes;
                // re-selecting the same user asks only yes or no, and answering No keeps the edits
                // and leaves the panel untouched.
                if (user != null && HasUnsavedChanges)
                {
                    if ((userId != null) && userId == user.Id.GuidId)//Próba ponownego zapisu d własnych danych
                    {
                        if (Messenger.AskYesNo(LabelsResources.UserPanel_UserHasBeenModified) == MessengerResult.No)
                        {
                            Focus();
                            return result;
                        }
                    }
                    else
                    {
                        switch (Messenger.AskYesNoCancel(LabelsResources.UserPanel_UnsavedChangesDialog))
                        {
                            case MessengerResult.Yes:
                                // When saving fails the method returns before loading the new
                                // user, so the failed edits stay on screen and userHasChanged
                                // stays false.
                                if (result.Add(_SaveChanges()).Error)
                                    return result;
                                break;
                            case MessengerResult.Cancel:
                                // Cancel leaves the current user and the pending flag unchanged
                                // and reports userHasChanged as false, which SetDataToEdit turns
                                // into forceCancel.
                                return result;
                        }
                    }
                    Focus();
                }

                IPersonalizedUser p_user = null;
                // A null id loads no user: User then falls back to an empty PersonalizedUser and
                // line 175 hides the panel.
                if (userId != null)
                    if (result.Add(PersonalizedUserService.GetUserById(new CIdentifier(userId.Value), out p_user)).Error)
                        return result;

                this.SuspendLayout();
                User = p_user;
                if (p_user != null)
                {
                    this.Visible = false;
                    List<IListedDetailedElementFeatureGroupValue> featureFilterGroups = new List<IListedDetailedElementFeatureGroupValue>();
                    featureFilterGroups.Add(new BaseListedDetailedElementFeatureFilterGroup(true, new OwnSignaturePersonFilter(p_user.Person.Id.GuidId)));
                    ctrlSignatures.AllowExport2Excel = false;
                    ctrlSignatures.InitializeByType(new OwnSignatureElementType(p_user.Person.Id.GuidId), featureFilterGroups, true, false, false);

                    //Uprawnienia zobaczenia e-Podpisów innych użytkowników
                    bool userSignaturesPermission = false;
                    if (CurrentLoginData.UserId.GuidId != p_user.Id.GuidId)
                    {
                        System.Collections.Generic.IList<IIdentifier> operations;
                        SCTUtility.Verify(FPermissions.GetUserAllowedOperations(User.Id, null, out operations));
                        userSignaturesPermission = false;
                        // The admin-role check reports Error when the current user lacks the admin
                        // role, so this branch runs only for non-admins viewing another user; they
                        // see that user's signatures only when the edited user's allowed
                        // operations do not include the foreign-signature permission.
                        if (FRoles.HasAdminRole().Error)
                        {
                            bool permissionExists = false;
                            Guid permGuid = new Guid(PrilaDex.DocumentsSystem.PermissionData.EDF_Permission_ForeignSignAccess);
                            foreach (IIdentifier oper in operations)
                            {
                                if (oper.GuidId.Equals(permGuid))
                                    permissionExists = true;
                            }
                            // The flag is true when signatures must be hidden, which is why line
                            // 154 shows the list on its negation and the explanatory label on the
                            // flag itself.
                            userSignaturesPermission = !permissionExists;
                        }
                    }
                    ctrlSignatures.Visible = !userSignaturesPermission;
                    lblOthersSignaturesHidden.Visible = userSignaturesPermission;

                    //Uprawnienia do zarządzania uprawnieniami innych użytkowników
                    bool userRightsHidden = false;
                    // An Error from the admin-role check means the current user is not an admin,
                    // so rights of other users are hidden; when the panel shows the current user's
                    // own rights the editor stays visible even for non-admins.
                    if (FRoles.HasAdminRole().Error)
                        userRightsHidden = true;
                    if (CurrentLoginData.UserId.GuidId != p_user.Id.GuidId)
                    {
                        ctrlEditor.Visible = !userRightsHidden;
                        lblOthersPermissionsHidden.Visible = userRightsHidden;
                    }
                    else if (userRightsHidden)
                    {
                        ctrlEditor.Visible = true;
                        lblOthersPermissionsHidden.Visible = false;
                    }
                }
                // The rights editor is bound only when its tab is already selected; otherwise
                // tcMain_Selecting binds it when the tab is entered, so the rights are not loaded
                // for users whose rights are never viewed.
                if (tcMain.SelectedTab == tpRights)
                    ctrlEditor.UserId = this.User.Id;
                userHasChanged = true;
                this.Visible = p_user != null;
                // Loading a user always clears the pending flag, so changes made to the previous
                // user are dropped here unless they were saved in the prompt above.
                HasUnsavedChanges = false;
                this.ResumeLayout();
            }
            catch (Exception exception)
            {
                result.Add(exception);
            }
            return result;
        }

        /// <summary>
        /// Metoda sprawdza, czy w kontrolce znajdują się dane użytkownika z niezapisanymi zmianami i czy
        /// wskaże, że te zmiany mają być zapisane, zapisuje je. Gdy użytkownik wskazuje, b poniechać wymianę
        /// danych, zwraca jako parametr wyjściowy <paramref name="canChange"/>, że element nie może być
        /// zmieniony i pozostawia kontrolkę bez jakich kolwiek zmian. Gdy wskazuje, by zmianę odrzucić,
        /// odrzuca je, zwraca w parametrze wyjściowym <paramref name="canChange"/>, że może nastąpić
        /// wymiana danych. Jeżeli użytkownik nie wprowadzał w danych kontrolki żadnych zmian, zwraca,
        /// że wymiana może nastąpić.
        /// </summary>
        /// <param name="canChange">Flaga informująca o tym, czy użytkownik dokonał wyboru z okienka ostrzegającego.</param>
        /// <returns><b>cref="IResult"</b> operacji.</returns>
        public IResult CanElementBeChanged(out bool canChange)
        {
            CResult result = new CResult("UserPanel.SetUser");
            canChange = true;
            try
            {
                // Answering No discards the pending edits before the caller switches elements; Yes
                // with a failed save shows the error and blocks the switch.
                if (user != null && HasUnsavedChanges)
                {
                    switch (Messenger.AskYesNoCancel("Dane użytkownika zostały zmodyfikowane.\r\nCzy zapisać zmiany?"))
                    {
                        case MessengerResult.Yes:
                            if (result.Add(_SaveChanges()).Error)
                            {
                                Messenger.ShowError(result);
                                canChange = false;
                                return result;
                            }
                            break;
                        case MessengerResult.Cancel:
                            canChange = false;
                            return result;
                        case MessengerResult.No:
                            _RejectChanges();
                            return result;
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Metoda inicjuje (lub ponownie inicjuje) kontrolkę na podstawie danych pod podanym
        /// identyfikatorem (<paramref name="elementToEdit"/>). Gdy użytkownik ma niezapisane zmiany i
        /// wskazuje jeden z nich, czy chce zapisać zmiany przed wczytaniem nowych danych (oraz
        /// <paramref name="elementToEdit"/> jest podany), nie ingeruje w dane w kontrolce, a zwraca
        /// <b>true</b> w parametrze wyjściowym <paramref name="forceCancel"/>.
        /// </summary>
        /// <param name="elementToEdit">Element użytkownika, którego dane maja zostać wczytane do kontrolki.
        /// Gdy jego wartość <b>cref="null"</b> nowy użytkownik nie jest wczytywany.</param>
        /// <param name="refreshHandler">Procedura obsługi zdarzenia z interfejsu <b>IListedDetailedControl</b> podana jako parametr do metody wywołującej.</param>
        /// <param name="forceCancel">Flaga informująca czy procedura inicjacji kontrolki zakończyła się niepowodzeniem.</param>

        public void SetDataToEdit(IListedDetailedElement elementToEdit, NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshHandler, out bool forceCancel)
        {
            bool userHasChanged;
            Guid? userId = null;
            if (elementToEdit != null)
                userId = (elementToEdit as UserElement).Identifier;
            SCTUtility.Verify(EditUser(userId, refreshHandler, out userHasChanged));

            // forceCancel is true only when EditUser kept the current data, either because the
            // prompt was cancelled or because loading or saving failed.
            forceCancel = !userHasChanged;
        }


        /// <summary>
        /// Metoda usuwa dane prezentowane w kontrolce.
        /// </summary>
        /// <param name="forceCancel">Flaga informująca czy procedura wycofania danych zakończyła się niepowodzeniem.</param>
        public void ClearData(out bool forceCancel)
        {
            this.Visible = false;
            forceCancel = false;
        }

        /// <summary>
        /// Zdarzenie informuje powłokę, że obiekt został zmieniony.
        /// </summary>
        public event NotifyEventHandler ElementChanged;
        public event NotifyEventHandler ChangesRejected;
        public event NotifyEventHandler<IListedDetailedElement> ElementSet;

        #region IListedDetailedControl
        /// <summary>
        /// Metoda inicjuje kontrolkę danymi znajdującymi się w obiekcie <paramref name="user"/>.
        /// </summary>
        /// <param name="user">Dane, którymi ma być zainicjowana kontrolka.</param>
        public void InitializeByUser(IPersonalizedUser user) //NOPMD
        {
            if (user != null)
            {
                // Yes saves before the new user is loaded, and CResult.Verify is expected to raise
                // on failure; No skips saving and the edits are overwritten below; Cancel leaves
                // the panel unchanged.
                if (HasUnsavedChanges)
                {
                    switch (Messenger.AskYesNoCancel(EdsTextResource.UserDataChanged))
                    {
                        case MessengerResult.Yes:
                            CResult.Verify(_SaveChanges());
                            break;
                        case MessengerResult.Cancel:
                            return;
                    }
                }
                userDetailsPanel.User = user;
                ctrlEditor.UserId = user.Id;
                // Edits pending in the bank-account grid are cancelled before it is bound to
                // another user, so they are not carried over to the new user.
                if (userBankAccountsPerms.IsDataChanged(null))
                    userBankAccountsPerms.CancelChanges();
                userBankAccountsPerms.UserID = user.Id;
                userBankAccountsPerms.ReadData(null);
                // The grid works in explicit edit mode (see the designer), so it is put into edit
                // mode after each read to keep its check boxes editable.
                userBankAccountsPerms.EnterEditMode();
                IIdentifier loggedUserID = null;
                SCTUtility.Verify(FLoginService.GetCurrentUserId(out loggedUserID));
                // Signatures of another user are hidden when the current user lacks the
                // foreign-signature right; ids are compared by their integer part here, while
                // EditUser compares Guid parts.
                if (loggedUserID.IntId != user.Id.IntId && SecurityManager.CheckCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.EDF_Permission_ForeignSignAccess).Error)
                {
                    ctrlSignatures.Visible = false;
                    lblOthersSignaturesHidden.Visible = true;
                }
                else
                {
                    List<IListedDetailedElementFeatureGroupValue> featureFilterGroups = new List<IListedDetailedElementFeatureGroupValue>();
                    featureFilterGroups.Add(new BaseListedDetailedElementFeatureFilterGroup(true, new OwnSignaturePersonFilter(user.Person.Id.GuidId)));
                    ctrlSignatures.AllowExport2Excel = false;
                    ctrlSignatures.InitializeByType(new OwnSignatureElementType(user.Person.Id.GuidId), featureFilterGroups, true, false, false);
                    ctrlSignatures.Visible = true;
                    lblOthersSignaturesHidden.Visible = false;
                }
            }
            else
            {
                userDetailsPanel.User = null;
                ctrlEditor.UserId = null;
                userBankAccountsPerms.UserID = null;
            }
            this.Focus();
            User = user;
            HasUnsavedChanges = false;
        }


        /// <summary>
        /// Metoda inicjuje (lub ponownie inicjuje) kontrolkę na podstawie danych zawartych w obiekcie
        /// <paramref name="elementToEdit"/>. Gdy użytkownik ma niezapisane zmiany i wskazuje jeden z nich,
        /// czy chce zapisać zmiany przed wczytaniem nowych danych (oraz <paramref name="elementToEdit"/>
        /// jest podany), nie ingeruje w dane w kontrolce, a zwraca <b>true</b> w parametrze wyjściowym
        /// <paramref name="forceCancel"/>.
        /// </summary>
        /// <param name="elementToEdit">Element, którego dane maja zostać wczytane do
        /// kontrolki. Gdy jego wartość <b>cref="null"</b> nowy użytkownik nie jest wczytywany.</param>
        /// <param name="refreshHandler">Procedura obsługi zdarzenia z interfejsu
        /// <b>IListedDetailedControl</b> podana jako parametr do metody wywołującej.</param>
        /// <param name="forceCancel">Flaga informująca czy procedura inicjacji kontrolki zakończyła
        /// się niepowodzeniem.</param>
        /// <param name="elementExists">Zawsze <b>true</b>.</param>
        public void SetElement(IListedDetailedElement elementToEdit, NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshHandler, out bool forceCancel, out bool elementExists)
        {
            elementExists = true;
            refreshAction = refreshHandler;
            // Any element of another type, or null, clears the panel instead of loading it.
            if (elementToEdit != null && elementToEdit is SymfoniaAdministrationUserElement)
            {
                InitializeByUser((elementToEdit as SymfoniaAdministrationUserElement).User);
                Visible = true;
                forceCancel = false;
                if (ElementSet != null)
                    ElementSet(elementToEdit);
            }
            else
                ClearElement(out forceCancel);
        }

        /// <summary>
        /// Metoda usuwa informację o obecnie edytowanym użytkowniku.
        /// </summary>
        /// <param name="forceCancel">Flaga informująca czy procedura wycofania danych zakończyła się niepowodzeniem.</param>
        public void ClearElement(out bool forceCancel)
        {
            // ElementSet is raised with null so that listeners also drop the element that was
            // being edited.
            InitializeByUser(null);
            if (ElementSet != null)
                ElementSet(null);
            Visible = false;
            forceCancel = false;
        }

        /// <summary>
        /// Metoda odrzuca niezapisane zmiany obecnie edytowanego elementu.
        /// Gdy odrzucenie zmian się nie powiedzie, zwraca false.
        /// </summary>
        public bool SetElementUnchanged()
        {
            return Messenger.ShowResult(_RejectChanges()).Success;
        }

        public IResult PerformSave()
        {
            return _SaveChanges();
        }

        #endregion

        void _InitializeFromResources()
        {
            InitializeComponent();
            tpDetails.Text = LabelsResources.UserPanel_UserDetailsTab;
            tpSignatures.Text = LabelsResources.UserPanel_SignaturesTab;
            tpRights.Text = LabelsResources.UserPanel_RightsTab;
            lblOthersSignaturesHidden.Text = "Brak uprawnień do e-Podpisów innych użytkowników.";
            lblOthersPermissionsHidden.Text = "Brak uprawnień do zarządzania uprawnieniami użytkowników.";
        }

        void _InitializeFromPermissions()
        {
            userDetailsPanel.Enabled = FRoles.HasAdminRole().Success;
        }

        IResult _SaveChanges()
        {
            CResult result = new CResult("UserPanel.SaveChanges");
            try
            {
                // Only the tab that was active while the edits were made is saved, because
                // editedTab is updated on every tab switch after the pending changes have been
                // settled.
                if (HasUnsavedChanges)
                {
                    // Edits on the signatures tab are not tracked here, so that branch saves
                    // nothing.
                    if (editedTab == tpDetails)
                    {
                        if (result.Add(PersonalizedUserService.Save(userDetailsPanel.User)).Error)
                            return result;
                    }
                    else if (editedTab == tpSignatures)
                    {

                    }
                    else if (editedTab == tpRights)
                    {
                        if (result.Add(ctrlEditor.SaveRights()).Error)
                            return result;
                    }
                    else if (editedTab == tpBankAccountsPerms)
                    {
                        userBankAccountsPerms.SaveChanges();
                    }
                    // The owning list is refreshed only after something was actually saved; the
                    // pending flag is cleared even when nothing was pending.
                    if (refreshAction != null)
                        refreshAction(RefreshMode.PartialRefresh, null);
                }
                HasUnsavedChanges = false;
            }
            catch (Exception exception)
            {
                result.Add(exception);
            }
            return result;
        }

        IResult _RejectChanges()
        {
            CResult result = new CResult("UserPanel.RejectChanges");
            try
            {
                // Details are rejected by reading the user again from the service, which replaces
                // both the cached User and the details panel's copy.
                if (HasUnsavedChanges)
                {
                    if (editedTab == tpDetails)
                    {
                        IPersonalizedUser p_user;
                        if (result.Add(PersonalizedUserService.GetUserById(User.Id, out p_user)).Error)
                            return result;
                        User = p_user;
                        userDetailsPanel.User = p_user;
                    }
                    else if (editedTab == tpSignatures)
                    {

                    }
                    else if (editedTab == tpRights)
                    {
                        if (result.Add(ctrlEditor.RejectChanges()).Error)
                            return result;
                    }
                    else if (editedTab == tpBankAccountsPerms)
                    {
                        userBankAccountsPerms.CancelChanges();
                    }
                }
                HasUnsavedChanges = false;
            }
            catch (Exception exception)
            {
                result.Add(exception);
            }
            return result;
        }

        #region IAskBeforeClosing
        /// <summary>
        /// Returns false, which keeps the panel open, when the user cancels or when a save or
        /// reject fails; on failure the error is shown first.
        /// </summary>
        bool _CanClose()
        {
            if (user != null && HasUnsavedChanges)
            {
                CResult result = new CResult("UserPanel._CanClose");
                switch (Messenger.AskYesNoCancel(LabelsResources.UserPanel_UnsavedChangesDialog))
                {
                    case MessengerResult.Yes:
                        if (result.Add(_SaveChanges()).Error)
                        {
                            Messenger.ShowError(result);
                            return false;
                        }
                        break;
                    case MessengerResult.No:
                        if (result.Add(_RejectChanges()).Error)
                        {
                            Messenger.ShowError(result);
                            return false;
                        }
                        break;
                    case MessengerResult.Cancel:
                        return false;
                }
                Focus();
            }
            return true;
        }
        #endregion
        #region Visibility
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Tabs follow the current user's functionality rights each time visibility changes;
            // the signatures tab goes back at index 1 so that it stays after the details tab,
            // while the bank-accounts tab is appended at the end.
            bool personalDynamicSignatureRequired = SecurityManager.HasFunctionalityPermission(ApplicationFuncionality.PersonalDynamicSignature), 
                bankBankAccountPermissionRequired = SecurityManager.HasFunctionalityPermission(ApplicationFuncionality.BankAccountOperationsPermission);

            if (!personalDynamicSignatureRequired && tcMain.TabPages.Contains(tpSignatures))
                tcMain.TabPages.Remove(tpSignatures);
            else if (personalDynamicSignatureRequired && !tcMain.TabPages.Contains(tpSignatures))
                tcMain.TabPages.Insert(1, tpSignatures);

            if (!bankBankAccountPermissionRequired && tcMain.TabPages.Contains(tpBankAccountsPerms))
                tcMain.TabPages.Remove(tpBankAccountsPerms);
            else if (bankBankAccountPermissionRequired && !tcMain.TabPages.Contains(tpBankAccountsPerms))
                tcMain.TabPages.Add(tpBankAccountsPerms);
        }
        #endregion

        #region Reakcje na zmiany

        private void userDetailsPanel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) //NOPMD
        {
            // Notifications with an empty property name do not mark the user as modified.
            if (e.PropertyName != "")
            {
                if (ElementChanged != null)
                    ElementChanged();
                HasUnsavedChanges = true;
            }
        }

        private void userBankAccountsPerms_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) //NOPMD
        {
            if (ElementChanged != null)
                ElementChanged();
            HasUnsavedChanges = true;
        }

        private void ctrlEditor_PermisionChanged()
        {
            if (ElementChanged != null)
                ElementChanged();
            HasUnsavedChanges = true;
        }

        private void tcMain_Selecting(object sender, TabControlCancelEventArgs e)
        {
            CResult result = new CResult("UserPanel.tcMain_Selecting");
            // Pending edits are settled before the tab changes, because saving and rejecting act
            // only on editedTab; cancelling the prompt, or a failed save or reject, keeps the
            // current tab.
            if (user != null && HasUnsavedChanges)
            {
                switch (Messenger.AskYesNoCancel(LabelsResources.UserPanel_UnsavedChangesDialog))
                {
                    case MessengerResult.Yes:
                        if (result.Add(_SaveChanges()).Error)
                        {
                            Messenger.ShowError(result);
                            e.Cancel = true;
                            return;
                        }
                        break;
                    case MessengerResult.No:
                        if (result.Add(_RejectChanges()).Error)
                        {
                            Messenger.ShowError(result);
                            e.Cancel = true;
                            return;
                        }
                        if (ChangesRejected != null)
                            ChangesRejected();
                        break;
                    case MessengerResult.Cancel:
                        e.Cancel = true;
                        return;
                }
            }
            // Selecting runs before the selection changes, so SelectedTab here is still the tab
            // being left; e.TabPage is the tab being entered.
            editedTab = tcMain.SelectedTab;
            if (e.TabPage == tpRights)
                if (user != null && user.Id != this.ctrlEditor.UserId)
                    ctrlEditor.UserId = user.Id;
        }

        private void btnSave_Click(object sender, EventArgs e) //NOPMD
        {
            CResult result = new CResult("UserPanel.btnSave_Click");
            if (result.Add(_SaveChanges()).Error)
                Messenger.ShowError(result);
            // Focus goes back to the rights editor only after a successful save, while no changes
            // are pending.
            if (tcMain.SelectedTab == tpRights && !unsavedChanges)
                ctrlEditor.Focus();
        }

        private void btnCancel_Click(object sender, EventArgs e) //NOPMD
        {
            CResult result = new CResult("UserPanel.btnCancel_Click");
            if (result.Add(_RejectChanges()).Error)
                Messenger.ShowError(result);
            if (tcMain.SelectedTab == tpRights && !unsavedChanges)
                ctrlEditor.Focus();
        }
        #endregion

        private void UserPanel_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) //NOPMD
        {
        }

        private void tpRights_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) //NOPMD
        {
        }

        private void tpRights_Click(object sender, EventArgs e) //NOPMD
        {
            if (!ctrlEditor.ContainsFocus)
                ctrlEditor.Focus();
        }

        private void tcMain_SelectedIndexChanged(object sender, EventArgs e) //NOPMD
        {
            if (tcMain.SelectedTab == tpRights)
                ctrlEditor.Focus();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region IListedDetailedControl Members

        /// <summary>
        /// Fixed help topic key for this panel.
        /// </summary>
        public string HelpKeyWord
        {
            get { return "150406"; } //NOPMD
        }

        public ReturnEventHandler<bool> CanClose
        {
            get { return _CanClose; }
        }

        public System.Windows.Forms.Control Control
        {
            get { return this; }
        }

        public bool CanEdit
        {
            get
            {
                return true;
            }
        }


        #endregion

        #region ISizeControlledElement Members
        /// <summary>
        /// Size.Empty places no minimum size on this element.
        /// </summary>
        public Size MinimalRequiredSize
        {
            get { return Size.Empty; }
        }
        #endregion

        #region Permissions
        /// <summary>
        /// A single click on a check-box cell outside edit mode enters edit mode and flips the
        /// value directly, so the first click changes the value instead of only starting editing.
        /// </summary>
        private void OnGridPermissionMouseClick(object sender, MouseEventArgs e)
        {
            if (sender == null) return;

            GridHitInfo hitInfo = userBankAccountsPerms.View.CalcHitInfo(e.Location);
            if (hitInfo.InRowCell && hitInfo.Column.ColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit && !userBankAccountsPerms.Editable)
            {
                userBankAccountsPerms.EnterEditMode();
                hitInfo.Column.View.SetRowCellValue(hitInfo.RowHandle, hitInfo.Column, !Convert.ToBoolean(hitInfo.Column.View.GetRowCellValue(hitInfo.RowHandle, hitInfo.Column)));
                // The change handler is called by hand because setting the cell in code is treated
                // here as a change that the grid does not report itself, so the edit is flagged as
                // pending.
                this.userBankAccountsPerms_PropertyChanged(this.userBankAccountsPerms, new System.ComponentModel.PropertyChangedEventArgs(hitInfo.Column.FieldName));
            }


        }

        #endregion
    }
#pragma warning restore CS8632
}
