/*
 * Backs a WPF settings screen that links the company database to cloud services, using the MVVM
 * base class's Set to raise property-change notifications. OnLoadedCommand must run first: it
 * checks login and desktop and cloud admin rights, and only then loads the company key
 * (ArchCompanyId), builds the KSeF and administration URLs and reads the connector agent state.
 * The key is edited against OriginalArchCompanyId and ArchCompanyIdValidationNeeded, and these
 * three values decide which commands are enabled while IsInLoadMode brackets each long operation.
 * Agent status arrives through the client's AgentConfigurationChanged event and a one-shot timer
 * that polls the agent. Connector instances come from a cached task that CanExecute reads without
 * blocking, and Dispose detaches the event handler and the timer.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Mvvm;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Repositories;
using PrilaDex.Company.ApplicationLayer.Properties;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Authorization.Infrastructure.Configuration;
using Symfonia.GraphQL.ClientApi;
using Symfonia.Authorization.Application.Interfaces;
using Symfonia.Common.Subjects.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Business.Interfaces.Agent;
using PrilaDex.Common.Business.Interfaces.MDns.Dtos;
using PrilaDex.Database.Interfaces;
using PrilaDex.Common.Business.Agent.Database.Models;
using PrilaDex.Common.Tools;
using MessageResult = PrilaDex.Common.Interfaces.MessageResult;

namespace PrilaDex.Company.ApplicationLayer.ViewModel
{
    
    /// <summary>
    /// Exposes bindable state and async commands, and talks to the cloud through GraphQL queries
    /// and through the agent configuration client. Disposing it detaches the handler added on load
    /// and releases the status timer.
    /// </summary>
    public class LorvomexDesktopCloudSettingsViewModel : ViewModelBase, IDisposable
    {
        #region Private Fields

        private readonly IAgentConfigurationClient _agentConfigurationClient;
        private readonly IAuthSessionManager _authSessionManager;
        private readonly ICompanyDataService _companyDataService;
        private readonly IConnectionStringProvider _connectionStringProvider;
        private readonly IConnectToCloudWizardCMN _connectToCloudWizard;
        private readonly IArchCompanyIdVerifierService _archCompanyIdVerifierService;
        private readonly IShowMessage _showMessage;
        private readonly ICompanyDataRepository _companyDataRepository;
        private readonly IPermissionsManager _permissionsManager;
        private readonly ILoginService _loginService;
        private readonly IIntegrityKeyService _integrityKeyService;
        private readonly IAzureB2CConfiguration _b2CConfig;
        private readonly ICommonUserSettingsRepository _commonUserSettingsRepository;
        /// <summary>
        /// Holds the last connector-instance fetch so that repeated CanExecute calls reuse one
        /// request instead of starting a new one each time; it is read together with
        /// _sccInstancesCacheTime and _sccInstancesCacheMinutes.
        /// </summary>
        private Task<List<ServiceInstanceDetails>> _currentSccInstancesTask;
        /// <summary>
        /// DateTime.MinValue makes the first elapsed-time check exceed any cache lifetime, so the
        /// first read always starts a fetch.
        /// </summary>
        private DateTime _sccInstancesCacheTime = DateTime.MinValue;
        /// <summary>
        /// Cache lifetime in minutes; SetCloudConnectorInstancesCacheMinutes clamps it to zero or
        /// more, and zero refreshes on every read.
        /// </summary>
        private int _sccInstancesCacheMinutes = 1;
        /// <summary>
        /// One-shot timer (AutoReset is false) that triggers a single agent status query each time
        /// it is started; it is created lazily and released in Dispose or after a successful
        /// delete.
        /// </summary>
        private System.Timers.Timer _timer;
        private readonly object _lock = new object();
        /// <summary>
        /// Re-entrancy guard for GetAgentStatusAsync, so an overlapping timer tick or call returns
        /// at once instead of issuing a second status request.
        /// </summary>
        private bool _isAgentStatusInProgress = false;
        /// <summary>
        /// These three constants name the common user setting under which the parent NIP and
        /// internal identifier of a sub-unit are stored; all reads, writes and removals use the
        /// same app name.
        /// </summary>
        private const string KsefParentNipSettingsName = "Ksef_ParentNip";
        private const string KsefInternalIdentifierSettingsName = "Ksef_IDWew";
        private const string KsefAppNameSettingsName = "Common";
        private AsyncCommand _onLoad;
        private AsyncCommand _onUnload;
        /// <summary>
        /// Starts true so that commands which check IsInLoadMode stay disabled until OnLoadedAsync
        /// reaches its finally block.
        /// </summary>
        private bool _isInLoadMode = true;
        private bool _isLorvomexIdUserMutable;
        private string _currentUserLorvomexId;
        private AsyncCommand _changeAccountLorvomexKsef;
        private AsyncCommand _showLorvomexIdInstruction;
        private AsyncCommand _disconnectFromCloudCommand;
        private string _nip;
        private string _originalArchCompanyId;
        private bool _archCompanyIdValidationNeeded;
        private string _archCompanyId;
        private Uri _onlineAdministrationUrl;
        private bool _isSubUnitIdentifiedByInternalId;
        private string _parentNip;
        private string _internalIdentifier;
        private bool _hasConnectionToEArchive;
        private AsyncCommand _verifyConnectionToEArchiveCommand;
        private AsyncCommand _removeConnectionToEArchiveCommand;
        private bool _isKSeFConfigured;
        private Uri _ksefUrl;
        private bool _didAddNewConfiguration;
        private string _agentStatusDescription;
        private AgentStatusEnum _agentStatus;
        private AsyncCommand _automaticConfigurationCommand;
        private DelegateCommand<string> _changeView;
        private string _currentView;
        private bool _hasAccessToFullFunctionality;
        /// <summary>
        /// Both flags start true and are recomputed by OnLoadedAsync; until then bindings see a
        /// logged-in admin.
        /// </summary>
        private bool _isLoggedOnInit = true;
        private bool _hasAdminRights = true;
        private bool _hasDesktopAdminRightsAndIsLoggedIn;
        private bool _showDisconnectIntegrityKeyButton;

        /// <summary>
        /// Raised from OnLoadedAsync when no token is available at load time, queued on the
        /// dispatcher at ApplicationIdle priority.
        /// </summary>
        public event EventHandler AuthenticationCanceledByUser;

        #endregion Private Fields

        /// <summary>
        /// Only stores the dependencies; no loading happens here. The agent client, wizard, key
        /// verifier, connection string provider and settings repository are checked for null where
        /// they are used, so the screen still works when they are absent.
        /// </summary>
        public LorvomexDesktopCloudSettingsViewModel(
            IAgentConfigurationClient agentConfigurationClient,
            IAuthSessionManager authSessionManager,
            ICompanyDataService companyDataService,
            IConnectionStringProvider connectionStringProvider,
            IConnectToCloudWizardCMN connectToCloudWizard,
            IShowMessage showMessage,
            IArchCompanyIdVerifierService archCompanyIdVerifierService,
            ICompanyDataRepository companyDataRepository,
            IPermissionsManager permissionsManager,
            ILoginService loginService,
            IAzureB2CConfiguration b2cConfig,
            IIntegrityKeyService integrityKeyService,
            ICommonUserSettingsRepository commonUserSettingsRepository)
        {
            _agentConfigurationClient = agentConfigurationClient;
            _authSessionManager = authSessionManager;
            _companyDataService = companyDataService;
            _connectionStringProvider = connectionStringProvider;
            _connectToCloudWizard = connectToCloudWizard;
            _showMessage = showMessage;
            _archCompanyIdVerifierService = archCompanyIdVerifierService;
            _companyDataRepository = companyDataRepository;
            _permissionsManager = permissionsManager;
            _loginService = loginService;
            _b2CConfig = b2cConfig;
            _integrityKeyService = integrityKeyService;
            _commonUserSettingsRepository = commonUserSettingsRepository;
        }

        #region public Properties

        /// <summary>
        /// Set true around loads, verification, removal and automatic configuration, and read by
        /// CanRemoveConnectionToEArchive, CanConfigureAgent and
        /// CloudConnectorAutomaticConfigurationCanExecute.
        /// </summary>
        public bool IsInLoadMode
        {
            get => _isInLoadMode;
            set
            {
                Set(ref _isInLoadMode, value);
            }
        }

        #region OnLoadedCommand
        
        /// <summary>
        /// Command executing on load View.
        /// </summary>
        public AsyncCommand OnLoadedCommand => _onLoad ?? (_onLoad = new AsyncCommand(OnLoadedAsync));

        /// <summary>
        /// Runs the whole initialisation in order: login state, admin rights, company key and
        /// sub-unit settings, URLs, agent state, then KSeF authorisation. Every early return still
        /// passes through finally, so IsInLoadMode always ends false.
        /// </summary>
        private async Task OnLoadedAsync()
        {
            IsInLoadMode = true;

            try
            {
                // A user who was not logged in when the screen opened may switch accounts here;
                // ReloginUserAsync and LogoutOnCloseAsync act only in that case.
                var isUserLoggedIn = await _authSessionManager.IsLoggedAsync();
                IsLorvomexIdUserMutable = !isUserLoggedIn;

                // The returned token is used only for emptiness: a non-empty value means the
                // session is usable.
                var email = await _authSessionManager.GetTokenAsync(forceReloadFromStore: false);
                IsLoggedOnInit = !string.IsNullOrEmpty(email);

                // Desktop admin status comes from the local permissions manager for the current
                // desktop user, and is combined with the cloud login.
                ShowDisconnectIntegrityKeyButton = _permissionsManager.IsAdminUser(_loginService.CurrentUser) && IsLoggedOnInit;

                // Without a token, the screen drops full functionality and notifies listeners;
                // handler exceptions are swallowed so they cannot break loading.
                if (!IsLoggedOnInit)
                {
                    HasAccessToFullFunctionality = IsLoggedOnInit;
                    await Dispatcher.CurrentDispatcher.InvokeAsync(() =>
                    {
                        try
                        {
                            AuthenticationCanceledByUser?.Invoke(this, EventArgs.Empty);
                        }
                        catch
                        {
                        }
                    }, DispatcherPriority.ApplicationIdle);
                    return;
                }

                var companyData = _companyDataRepository.GetCompanyData();
                // Original must be set before ArchCompanyId: the ArchCompanyId setter compares the
                // new value with OriginalArchCompanyId, so with equal values
                // ArchCompanyIdValidationNeeded stays false. In the reverse order a stored key
                // would be flagged as unverified.
                OriginalArchCompanyId = companyData?.ArchCompanyId;
                ArchCompanyId = companyData?.ArchCompanyId;
                // Sub-unit settings are read only when a key is stored;
                // IsSubUnitIdentifiedByInternalId is true only when both the parent NIP and the
                // internal identifier are non-empty.
                if(!string.IsNullOrEmpty(OriginalArchCompanyId))
                {
                    ParentNip = _commonUserSettingsRepository?.ReadSetting(null, KsefAppNameSettingsName, KsefParentNipSettingsName, true)?.Value;
                    InternalIdentifier = _commonUserSettingsRepository?.ReadSetting(null, KsefAppNameSettingsName, KsefInternalIdentifierSettingsName, true)?.Value;
                    IsSubUnitIdentifiedByInternalId = !string.IsNullOrEmpty(ParentNip) && !string.IsNullOrEmpty(InternalIdentifier);
                }

                HasDesktopAdminRightsAndIsLoggedIn = _permissionsManager.IsAdminUser(_loginService.CurrentUser) && IsLoggedOnInit;
                var hasDesktopAdminRights = await Task.Run(() => HasDesktopAdminRightsAndIsLoggedIn);

                // Cloud admin is checked only for desktop admins, so the final value is desktop
                // admin AND (no key OR listed in the cloud admin emails).
                if (hasDesktopAdminRights)
                {
                    hasDesktopAdminRights = await CheckIfUserIsAdminInCloud();
                }

                HasAdminRights = hasDesktopAdminRights;

                // Both IsLoggedOnInit and HasAdminRights must hold; otherwise loading stops here
                // and the KSeF, URL and agent state below stay unset.
                HasAccessToFullFunctionality = IsLoggedOnInit && HasAdminRights;

                if (!HasAccessToFullFunctionality)
                    return;

                var userName = await _authSessionManager.GetCurrentUserNameAsync();
                CurrentUserLorvomexId = userName;
                Nip = companyData?.Nip;
                PrepareKSeFUrl();
                OnlineAdministrationUrl = BuildOnlineAdministrationUrl();

                // The handler is attached on every pass through this code, and Dispose detaches it
                // once.
                if (_agentConfigurationClient != null)
                {
                    _agentConfigurationClient.AgentConfigurationChanged += AgentConfigurationClient_AgentStatusChanged;
                    
                    if (await _agentConfigurationClient.CheckAgentConfigurationIsSetAsync())
                    {
                        AgentStatusDescription = "Trwa sprawdzanie...";
                        AgentStatus = AgentStatusEnum.Connected;
                        // A configured agent is shown as connected with a pending-check message,
                        // and the first real status query runs when the 3000 ms timer fires.
                        InitializeTimer(3000);
                    }
                    else
                    {
                        AgentStatusDescription = "Połączenie z Lorvomex Cloud Connector nie zostało skonfigurowane.";
                        AgentStatus = AgentStatusEnum.ConfigurationNotExist;
                    }
                }

                // The KSeF check needs a verified key and a token; it returns false rather than
                // throwing.
                var isKsefConfigured = await CheckCloudKsefConfigurationAsync();
                IsKSeFConfigured = isKsefConfigured;
            }

            finally
            {
                IsInLoadMode = false;
            }
        }

        /// <summary>
        /// Compares the logged-in user name with the email list from GetAdminEmailList using exact
        /// string equality, so a difference in letter case counts as a mismatch.
        /// </summary>
        private async Task<bool> CheckIfUserIsAdminInCloud()
        {
            if (!string.IsNullOrWhiteSpace(ArchCompanyId))
            {
                var loggedUser = await _authSessionManager.GetCurrentUserNameAsync();
                var adminsEmails = await GetAdminEmailList();
                return adminsEmails.Any(x => x == loggedUser);
            }
            // jeśli brak klucza integralności, traktujemy użytkownika jak administratora i wyświetlamy mu ustawienia chmury
            return true;
        }
        #endregion OnLoadedCommand

        #region OnUnloadedCommand
        
        /// <summary>
        /// Command executing on unload View.
        /// </summary>
        public AsyncCommand OnUnloadedCommand => _onUnload ?? (_onUnload = new AsyncCommand(OnUnloadedAsync));

        /// <summary>
        /// Rebuilds KSeFUrl from the current ArchCompanyId; callers run it again after any change
        /// to the key.
        /// </summary>
        private void PrepareKSeFUrl()
        {
            KSeFUrl = BuildKSeFUrlFromArchCompanyId(ArchCompanyId);
        }

        /// <summary>
        /// Stops the status timer so that no poll fires while the view is unloaded; the timer
        /// object and the event handler stay attached until Dispose.
        /// </summary>
        private async Task OnUnloadedAsync()
        {
            _timer?.Stop();

            await Task.Yield();
        }

        /// <summary>
        /// Maps a key of the form A;B;... to the root URL followed by
        /// earchive/A/company/B/account/authentication. Fewer than two segments, a missing domain,
        /// or any exception gives about:blank.
        /// </summary>
        private System.Uri BuildKSeFUrlFromArchCompanyId(string archCompanyId)
        {
            try
            {
                Uri ksefDomain;
                var ok = TryGetRootUrl(out ksefDomain);

                if (!ok)
                {
                    return new Uri("about:blank", UriKind.RelativeOrAbsolute);
                }

                // A null key becomes an empty string, and splitting that gives one segment, so it
                // falls through to about:blank.
                var split = (archCompanyId ?? string.Empty).Split(';');
                if (split.Length > 1)
                {
                    return new Uri(
                        $"{ksefDomain}earchive/{split[0]}/company/{split[1]}/account/authentication", UriKind.Absolute);
                }

                return new Uri("about:blank", UriKind.RelativeOrAbsolute);
            }
            catch
            {
                return new Uri("about:blank", UriKind.RelativeOrAbsolute);
            }
        }

        /// <summary>
        /// Returns about:blank until a cloud user name is known or when no domain is configured;
        /// otherwise it returns the root URL followed by admin/modules/companies.
        /// </summary>
        private Uri BuildOnlineAdministrationUrl()
        {
            if (string.IsNullOrEmpty(CurrentUserLorvomexId))
            {
                return new Uri("about:blank", UriKind.RelativeOrAbsolute);
            }
            Uri ksefAdminDomain;         
            var ok = TryGetRootUrl(out ksefAdminDomain);
            if (!ok)
            {
                return new Uri("about:blank", UriKind.RelativeOrAbsolute);
            }
            return new Uri($"{ksefAdminDomain}admin/modules/companies", UriKind.Absolute);
        }

        /// <summary>
        /// Reads the application domain registered for Ksef from a new configuration reader on each
        /// call, not from the injected _b2CConfig.
        /// </summary>
        private static bool TryGetRootUrl(out Uri ksefDomain)
        {
            ksefDomain = null;
            var configReader = new JsonConfigurationReader();
            var config = new AzureB2CConfiguration(configReader);
            var ksefDomainStr = config.GetApplicationDomain("Ksef");

            if (string.IsNullOrEmpty(ksefDomainStr))
            {
                return false;
            }

            ksefDomain = new Uri(ksefDomainStr, UriKind.RelativeOrAbsolute);
            if (!ksefDomain.IsAbsoluteUri)
            {
                ksefDomain = new Uri($"https://{ksefDomain}", UriKind.Absolute);
            }
            return true;
        }
        #endregion

        public bool IsLorvomexIdUserMutable
        {
            get => _isLorvomexIdUserMutable;
            set => Set(ref _isLorvomexIdUserMutable, value);
        }

        public string CurrentUserLorvomexId
        {
            get => _currentUserLorvomexId;
            set => Set(ref _currentUserLorvomexId, value);
        }

        public AsyncCommand ChangeAccountLorvomexKsef => _changeAccountLorvomexKsef ??= new AsyncCommand(OnChangeAccountLorvomexKsefAsync);

        /// <summary>
        /// Order matters: the administration URL and the KSeF state are rebuilt only after the
        /// account change has finished, so that they reflect the new user.
        /// </summary>
        private async Task OnChangeAccountLorvomexKsefAsync()
        {
            await ReloginUserAsync();
            OnlineAdministrationUrl = BuildOnlineAdministrationUrl();
            IsKSeFConfigured = await CheckCloudKsefConfigurationAsync();
        }

        /// <summary>
        /// Acts only when the account is mutable. It logs out an existing session, asks for a token
        /// again and stores the resulting user name, or an empty string when no token is obtained.
        /// </summary>
        private async Task ReloginUserAsync()
        {
            if (!IsLorvomexIdUserMutable)
                return;

            if (!string.IsNullOrEmpty(CurrentUserLorvomexId))
                await _authSessionManager.LogoutAsync(true);

            string jwt = await _authSessionManager.GetTokenAsync(false);
            if (!string.IsNullOrEmpty(jwt))
            {
                var userName = await _authSessionManager.GetCurrentUserNameAsync();
                CurrentUserLorvomexId = userName;
            }
            else
                CurrentUserLorvomexId = string.Empty;
        }

        public AsyncCommand ShowLorvomexIdInstructionCommand => _showLorvomexIdInstruction ??= new AsyncCommand(OnShowLorvomexIdInstructionAsync);

        /// <summary>
        /// Starts the help page through the shell on a thread-pool thread so that the UI thread
        /// does not wait for the process launch.
        /// </summary>
        private async Task OnShowLorvomexIdInstructionAsync()
        {
            await Task.Run(() => Process.Start(new ProcessStartInfo( "https://help.vendor.example/Help/ksef/-/-/15691") { UseShellExecute = true } ));
        }

        public AsyncCommand DisconnectFromCloudCommand => _disconnectFromCloudCommand ??= new AsyncCommand(OnDisconnectFromCloudAsync);

        /// <summary>
        /// Asks for confirmation, then removes the agent configuration, clears the stored key in
        /// the database and repeats the rights and state checks of OnLoadedAsync. Any failure is
        /// shown as a message, and IsInLoadMode is always reset.
        /// </summary>
        private async Task OnDisconnectFromCloudAsync()
        {
            if (_showMessage.ShowQuestion("Czy na pewno chcesz rozłączyć bazę z chmurą Symfonii? Operacja spowoduje rozłączenie wszystkich systemów chmurowych, aż do ponownej konfiguracji.", "Potwierdź rozłączenie") != MessageResult.Yes)
                return;

            try
            {
                // The agent removal below is called with useLoadMode false because this method
                // already holds IsInLoadMode for the whole operation.
                IsInLoadMode = true;

                // Rozłączamy agenta SCC na potrzeby KSeF
                await RemoveCloudConnectorConnectionAsync(false);

                // Czyścimy ArchCompanyId w bazie
                var companyData = _companyDataRepository.GetCompanyData();
                // Clears only ArchCompanyId in the record loaded just before, keeping every other
                // company field as read.
                companyData.ArchCompanyId = string.Empty;
                _companyDataRepository.ModifyCompanyData(companyData);
                ArchCompanyId = string.Empty;
                ShowDisconnectIntegrityKeyButton = false;

                // Ponowne załadowanie trybu i uprawnień
                var hasDesktopAdminRights = await Task.Run(() => HasDesktopAdminRightsAndIsLoggedIn);

                // With the key now empty, CheckIfUserIsAdminInCloud returns true, so a desktop
                // admin keeps full access after disconnecting.
                if (hasDesktopAdminRights)
                {
                    hasDesktopAdminRights = await CheckIfUserIsAdminInCloud();
                }

                HasAdminRights = hasDesktopAdminRights;
                HasAccessToFullFunctionality = IsLoggedOnInit && HasAdminRights;

                if (!HasAccessToFullFunctionality)
                    return;

                var userName = await _authSessionManager.GetCurrentUserNameAsync();
                CurrentUserLorvomexId = userName;
                Nip = companyData?.Nip;
                PrepareKSeFUrl();
                OnlineAdministrationUrl = BuildOnlineAdministrationUrl();

                if (_agentConfigurationClient != null)
                {
                    _agentConfigurationClient.AgentConfigurationChanged += AgentConfigurationClient_AgentStatusChanged;

                    if (await _agentConfigurationClient.CheckAgentConfigurationIsSetAsync())
                    {
                        AgentStatusDescription = "Trwa sprawdzanie...";
                        AgentStatus = AgentStatusEnum.Connected;
                        InitializeTimer(3000);
                    }
                    else
                    {
                        AgentStatusDescription = "Połączenie z Lorvomex Cloud Connector nie zostało skonfigurowane.";
                        AgentStatus = AgentStatusEnum.ConfigurationNotExist;
                    }
                }

                var isKsefConfigured = await CheckCloudKsefConfigurationAsync();
                IsKSeFConfigured = isKsefConfigured;
            }
            catch (Exception ex)
            {
                _showMessage.ShowMessage($"Wystąpił błąd podczas rozłączania: {ex.Message}");
            }
            finally
            {
                IsInLoadMode = false;
            }
        }

        /// <summary>
        /// Ends on close only a session that could have started in this screen, that is one where
        /// the user was not logged in at load and a user id is shown.
        /// </summary>
        public async Task LogoutOnCloseAsync()
        {
            if (!IsLorvomexIdUserMutable)
                return;

            if (!string.IsNullOrEmpty(CurrentUserLorvomexId))
                await _authSessionManager.LogoutAsync(true);
        }

        #region Company Data

        public string Nip
        {
            get => _nip;
            set => Set(ref _nip, value);
        }

        public string OriginalArchCompanyId
        {
            get => _originalArchCompanyId;
            set => Set(ref _originalArchCompanyId, value);
        }

        /// <summary>
        /// Notifies the two derived flags because both read this value.
        /// </summary>
        public bool ArchCompanyIdValidationNeeded
        {
            get => _archCompanyIdValidationNeeded;
            set
            {
                Set(ref _archCompanyIdValidationNeeded, value);
                OnPropertyChanged(nameof(IsArchCompanyIdChanged));
                OnPropertyChanged(nameof(IsMaskedArchCompanyIdNeeded));
            }
        }

        /// <summary>
        /// When the value changes it refreshes the dependent properties, marks the key unverified
        /// if it differs from OriginalArchCompanyId, sets HasConnectionToEArchive to whether the
        /// value is non-empty, and re-evaluates the verify command.
        /// </summary>
        public string ArchCompanyId
        {
            get => _archCompanyId;
            set
            {
                SetProperty(() => {
                    if (Set(ref _archCompanyId, value))
                    {
                        OnPropertyChanged(nameof(IseArchveConfigured));
                        OnPropertyChanged(nameof(ParentNip));
                        OnPropertyChanged(nameof(InternalIdentifier));
                        // Example: original "A;B;C" and typed "A;B;D" set validation-needed to
                        // true, while typing back "A;B;C" clears it.
                        ArchCompanyIdValidationNeeded = OriginalArchCompanyId != value;
                        HasConnectionToEArchive = !string.IsNullOrEmpty(value);
                        VerifyConnectionToEArchiveCommand.RaiseCanExecuteChanged();
                    }
                }, nameof(ArchCompanyId));
            }
        }

        public Uri OnlineAdministrationUrl
        {
            get => _onlineAdministrationUrl;
            set => Set(ref _onlineAdministrationUrl, value);
        }
        public bool IsSubUnitIdentifiedByInternalId
        {
            get => _isSubUnitIdentifiedByInternalId;
            set
            {
                Set(ref _isSubUnitIdentifiedByInternalId, value);
            }
        }

        /// <summary>
        /// The setter re-evaluates the verify command only when the value actually changes, because
        /// CanVerifyConnectionToEArchive reads it in sub-unit mode.
        /// </summary>
        public String ParentNip
        {
            get => _parentNip;
            set
            {
                if (Set(ref _parentNip, value))
                    VerifyConnectionToEArchiveCommand.RaiseCanExecuteChanged();
            }
        }
        public String InternalIdentifier
        {
            get => _internalIdentifier;
            set
            {
                if (Set(ref _internalIdentifier, value))
                    VerifyConnectionToEArchiveCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Keeps the first 8 characters of the first GUID and the last 12 of the second, and
        /// replaces everything between them, including the first ';', with asterisks. Values that
        /// are not three segments with two parseable GUIDs are returned unchanged.
        /// </summary>
        public string MaskedArchCompanyId
        {
            get
            {
                var array = ArchCompanyId.Split(';');
                if (array?.Length != 3)
                    return ArchCompanyId;

                if (!Guid.TryParse(array[0], out _))
                    return ArchCompanyId;

                if (!Guid.TryParse(array[1], out _))
                    return ArchCompanyId;

                // With 36-character GUIDs: (36 - 8) + (36 - 12) + 1 = 53 asterisks, so the masked
                // text is 8 + 53 + 12 characters before ";C", the same length as the original.
                var maskLength = array[0].Length - 8;
                maskLength += array[1].Length - 12;
                maskLength += 1; // separator between groups ';'

                var masked =
                    $"{array[0].Substring(0, 8)}{new string('*', maskLength)}{array[1].Substring(array[1].Length - 12)};{array[2]}";

                return masked;
            }
        }

        /// <summary>
        /// The setter raises the two derived flags, which are not recomputed otherwise.
        /// </summary>
        public bool HasConnectionToEArchive
        {
            get => _hasConnectionToEArchive;
            set
            {
                Set(ref _hasConnectionToEArchive, value);
                OnPropertyChanged(nameof(IsArchCompanyIdChanged));
                OnPropertyChanged(nameof(IsMaskedArchCompanyIdNeeded));
            }
        }

        /// <summary>
        /// Shows the masked form only for a stored key that has no pending validation.
        /// </summary>
        public bool IsMaskedArchCompanyIdNeeded => !string.IsNullOrEmpty(OriginalArchCompanyId) && !ArchCompanyIdValidationNeeded;

        /// <summary>
        /// Operator precedence gives (changed AND stored key exists) OR no stored key OR validation
        /// pending, so it is true whenever nothing is stored yet.
        /// </summary>
        public bool IsArchCompanyIdChanged => ArchCompanyId != OriginalArchCompanyId && !string.IsNullOrEmpty(OriginalArchCompanyId) || string.IsNullOrEmpty(OriginalArchCompanyId) || _archCompanyIdValidationNeeded;

        #endregion Company Data

        #region VerifyConnectionToEArchiveCommand

        public AsyncCommand VerifyConnectionToEArchiveCommand => _verifyConnectionToEArchiveCommand ??= new AsyncCommand(OnVerifyConnectionToEArchiveAsync, CanVerifyConnectionToEArchive);

        /// <summary>
        /// Validates the NIP, verifies the key with the service, and on success persists the key
        /// and the sub-unit settings and updates the integrity key. On failure the key stays marked
        /// unverified and an error is shown.
        /// </summary>
        private async Task OnVerifyConnectionToEArchiveAsync()
        {
            IsInLoadMode = true;

            // Clears the flag first so that only this attempt's outcome decides it; the catch
            // block and an unverified result set it back to true.
            ResetArchValidationNeededError();

            try
            {
                // In sub-unit mode the parent NIP is checked; the ArgumentException thrown here is
                // caught below and shown as the error.
                if (IsNipValid(IsSubUnitIdentifiedByInternalId ? ParentNip :Nip) == Properties.Resources.InvalidNipMessage)
                {
                    throw new ArgumentException();
                }

                if (_archCompanyIdVerifierService == null)
                    throw new Exception("Z poziomu tego modułu nie można dokonać weryfikacji klucza");

                // With no user name known, a token is requested; if none is returned the method
                // exits without verifying.
                if (string.IsNullOrEmpty(CurrentUserLorvomexId))
                {
                    string jwt = await _authSessionManager.GetTokenAsync(false);
                    if (string.IsNullOrEmpty(jwt))
                        return;
                }

                var nipForVerification = IsSubUnitIdentifiedByInternalId ? ParentNip + "-" + InternalIdentifier : Nip;
                bool isArchCompanyIdVerified = await _archCompanyIdVerifierService.VerifyAsync(nipForVerification, ArchCompanyId);
                ArchCompanyIdValidationNeeded = !isArchCompanyIdVerified;

                if (!ArchCompanyIdValidationNeeded)
                {
                    // The database read and write run off the UI thread, and the saved value
                    // becomes the new original, which makes IsArchCompanyIdChanged false again.
                    var archCompanyId = await Task.Run(() =>
                    {
                        var companyData = _companyDataRepository.GetCompanyData();
                        companyData.ArchCompanyId = ArchCompanyId;
                        _companyDataRepository.ModifyCompanyData(companyData);
                        return companyData.ArchCompanyId;
                    });

                    OriginalArchCompanyId = archCompanyId;

                    // In sub-unit mode both settings are written; otherwise any stored ones are
                    // removed, so that stale sub-unit values do not survive a plain key.
                    await Task.Run(() =>
                   {
                       if (IsSubUnitIdentifiedByInternalId)
                       {
                           WriteCommonUserSettings(KsefAppNameSettingsName, KsefParentNipSettingsName, ParentNip);
                           WriteCommonUserSettings(KsefAppNameSettingsName, KsefInternalIdentifierSettingsName, InternalIdentifier);
                       }
                       else
                       {
                           RemoveCommonUserSettings(KsefAppNameSettingsName, KsefParentNipSettingsName);
                           RemoveCommonUserSettings(KsefAppNameSettingsName, KsefInternalIdentifierSettingsName);

                       }

                   });

                    // Failures while setting the integrity key are swallowed, so the success
                    // message still follows the database save.
                    try
                    {
                        _integrityKeyService.IntegrityKey = ArchCompanyId;
                    }
                    catch
                    {
                    }
                    _showMessage.ShowMessage("Poprawnie zapisano Klucz firmy.");
                }
            }
            catch (Exception exp)
            {
                ArchCompanyIdValidationNeeded = true;
                _showMessage.ShowError(exp.Message, Properties.Resources.FillFormErrorMssg);
            }
            finally
            {
                // The finally block always refreshes the key-related bindings and the KSeF URL,
                // and it ends load mode before the KSeF check so the UI is usable while that check
                // runs.
                OnPropertyChanged(nameof(ArchCompanyId));
                OnPropertyChanged(nameof(MaskedArchCompanyId));
                OnPropertyChanged(nameof(IsMaskedArchCompanyIdNeeded));
                OnPropertyChanged(nameof(IseArchveConfigured));
                OnPropertyChanged(nameof(ParentNip));
                OnPropertyChanged(nameof(InternalIdentifier));
                PrepareKSeFUrl();
                IsInLoadMode = false;
                var isKsefConfigured = await CheckCloudKsefConfigurationAsync();
                IsKSeFConfigured = isKsefConfigured;
            }
        }

        /// <summary>
        /// Requires full access, an unverified non-empty key and, in sub-unit mode, both the parent
        /// NIP and the internal identifier.
        /// </summary>
        private bool CanVerifyConnectionToEArchive() => HasAccessToFullFunctionality && ArchCompanyIdValidationNeeded && HasConnectionToEArchive && (IsSubUnitIdentifiedByInternalId ? !string.IsNullOrEmpty(ParentNip) && !string.IsNullOrEmpty(InternalIdentifier) : !string.IsNullOrEmpty(ArchCompanyId));
        /// <summary>
        /// Stores the setting under the same name and key, marked as irremovable and last used.
        /// </summary>
        private void WriteCommonUserSettings(string appName, string settingName, string value)
        {
            var commonUserSetting = new CommonUserSetting
            {
                App = appName,
                SettingName = settingName,
                SettingKey = settingName,
                Value = value,
                Irremovable = true,
                LastUsed = true
            };
            _commonUserSettingsRepository.SaveSetting(commonUserSetting);
        }
        /// <summary>
        /// Removes the setting only if a read finds it; a missing repository or setting is a no-op.
        /// </summary>
        private void RemoveCommonUserSettings(string appName, string settingName)
        {
            var setting = _commonUserSettingsRepository?.ReadSetting(null, appName, settingName, true);
            if (setting != null)
            {
                _commonUserSettingsRepository.RemoveSetting(setting);
            }
        }

        /// <summary>
        /// Raises ArchCompanyId so that bound validation displays refresh after the flag is
        /// cleared.
        /// </summary>
        private void ResetArchValidationNeededError()
        {
            ArchCompanyIdValidationNeeded = false;
            OnPropertyChanged(nameof(ArchCompanyId));
        }

        /// <summary>
        /// Returns null for an empty or valid NIP and the invalid-NIP resource text otherwise. A
        /// value that fails the check is checked again without its first two characters, so "XX"
        /// followed by a valid NIP passes.
        /// </summary>
        private string IsNipValid(string nip)
        {
            string message = null;

            if (!string.IsNullOrEmpty(nip))
            {
                bool isNIP;
                FPersons.CheckNIP(nip, out isNIP);
                if (!isNIP)
                {
                    // A single-character value cannot drop a prefix and is reported invalid
                    // directly; a two-character value is rechecked as an empty string.
                    if (nip.Length > 1)
                    {
                        nip = nip.Substring(2);
                        FPersons.CheckNIP(nip, out isNIP);
                        if (!isNIP)
                        {
                            message = Properties.Resources.InvalidNipMessage;
                        }
                    }
                    else
                        message = Properties.Resources.InvalidNipMessage;
                }
            }

            return message;
        }
        #endregion VerifyConnectionToEArchiveCommand

        #region RemoveConnectionToEArchiveCommand

        public AsyncCommand RemoveConnectionToEArchiveCommand => _removeConnectionToEArchiveCommand ??= new AsyncCommand(OnRemoveConnectionToEArchiveAsync, CanRemoveConnectionToEArchive);

        /// <summary>
        /// Asks for confirmation with a text that depends on whether a connector link exists. It
        /// then clears the key in the UI, in the database, in the sub-unit settings and in the
        /// integrity key service, and removes the connector link if there is one.
        /// </summary>
        private async Task OnRemoveConnectionToEArchiveAsync()
        {
            // Określamy komunikat w zależności od stanu połączenia z Cloud Connector
            string message = HasConnectionToCloudConnector
                ? "Po usunięciu Klucza Firmy dane zostaną zapisane oraz nastąpi automatyczne usunięcie połączenia z Symfonią Cloud Connector.\r\nCzy kontynuować?"
                : "Po usunięciu Klucza Firmy dane zostaną automatycznie zapisane.\r\nCzy kontynuować?";


            if (_showMessage.ShowQuestion(message, "Pytanie") == MessageResult.Yes)
            {
                IsInLoadMode = true;


                // No catch here: an exception leaves through finally, which still ends load mode
                // and re-reads the KSeF state.
                try
                {
                    // Najpierw czyścimy lokalny stan UI
                    ClearEArchiveState();

                    // Usuwamy dane o companyId
                    await Task.Run(async () =>
                    {
                        // Task.Run with an async lambda returns a task that completes only after
                        // the inner awaits, so the connector removal has finished before finally
                        // runs.
                        var companyData = _companyDataRepository.GetCompanyData();
                        companyData.ArchCompanyId = string.Empty;
                        _companyDataRepository.ModifyCompanyData(companyData);
                        if (!string.IsNullOrEmpty(ParentNip))
                        {
                            RemoveCommonUserSettings(KsefAppNameSettingsName, KsefParentNipSettingsName);
                            ParentNip = string.Empty;
                        }
                        if (!string.IsNullOrEmpty(InternalIdentifier))
                        {
                            RemoveCommonUserSettings(KsefAppNameSettingsName, KsefInternalIdentifierSettingsName);
                            InternalIdentifier = string.Empty;
                        }
                        try
                        {
                            _integrityKeyService.IntegrityKey = null;
                        }
                        catch
                        {
                        }
                        // The connector removal uses its default useLoadMode, but IsInLoadMode is
                        // already true here, so setting it true again changes nothing.
                        if (HasConnectionToCloudConnector)
                        {
                            // Usuwamy połączenie z SCC
                            await RemoveCloudConnectorConnectionAsync();
                        }
                    });
                }
                finally
                {
                    OnPropertyChanged(nameof(IseArchveConfigured));
                    IsInLoadMode = false;

                    var isKsefConfigured = await CheckCloudKsefConfigurationAsync();
                    IsKSeFConfigured = isKsefConfigured;
                }
            }
            return;
        }

        /// <summary>
        /// Allowed only with full access, outside load mode, and for a non-empty key that has
        /// passed verification.
        /// </summary>
        private bool CanRemoveConnectionToEArchive()
        {
            if (!HasAccessToFullFunctionality)
                return false;

            if (IsInLoadMode)
                return false;

            return HasConnectionToEArchive && !ArchCompanyIdValidationNeeded && !string.IsNullOrEmpty(ArchCompanyId);
        }

        /// <summary>
        /// HasConnectionToEArchive is cleared first, and the ArchCompanyId setter then sets it
        /// again from the empty value, leaving it false.
        /// </summary>
        private void ClearEArchiveState()
        {
            HasConnectionToEArchive = false;
            ArchCompanyId = string.Empty;
            OriginalArchCompanyId = string.Empty;
        }
        #endregion RemoveConnectionToEArchiveCommand

        /// <summary>
        /// True only for a non-empty key that has no pending validation.
        /// </summary>
        public bool IseArchveConfigured => !string.IsNullOrEmpty(ArchCompanyId) && !ArchCompanyIdValidationNeeded;

        public bool IsKSeFConfigured
        {
            get => _isKSeFConfigured;
            set => Set(ref _isKSeFConfigured, value);
        }

        public Uri KSeFUrl
        {
            get => _ksefUrl;
            set => Set(ref _ksefUrl, value);
        }

        /// <summary>
        /// Returns true only when the GraphQL query reports no errors and the KSeF authorisation
        /// state is neither NotSet nor Unknown. An empty or unverified key, a missing token, or any
        /// exception gives false.
        /// </summary>
        public async Task<bool> CheckCloudKsefConfigurationAsync()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ArchCompanyId) || ArchCompanyIdValidationNeeded)
                    return false;

                var jwt = await _authSessionManager.GetTokenAsync(false);
                if (string.IsNullOrEmpty(jwt))
                    return false;

                var domain = _b2CConfig.ApiDomain;
                // The second ';' segment is the company GUID; a key with one segment or a non-GUID
                // value throws, and the catch below turns that into false.
                var companyId = Guid.Parse(ArchCompanyId.Split(';')[1]);
                GraphqlClientApi graphqlClientApi = new GraphqlClientApi(new Uri($"https://{domain}"), jwt, companyId);
                
                var graphqlQuery = new QueryQueryBuilder().WithGetKSeFSettings(
                    new GetKSeFSettingsResponseQueryBuilder()
                    .WithAllFields());
                var response = await graphqlClientApi.Query(graphqlQuery);
                return !((response.Errors?.Count > 0) || (response.Data.GetKSeFSettings.Authorized == KSeFAuthResult.NotSet || response.Data.GetKSeFSettings.Authorized == KSeFAuthResult.Unknown));
            }
            catch (Exception)
            {
                return false;
            }        
        }

        /// <summary>
        /// Queries role assignments with the Contributor role and collects the non-empty user
        /// emails, keeping duplicates. A missing token or a response with errors or no items
        /// returns an empty list.
        /// </summary>
        public async Task<List<string>> GetAdminEmailList()
        {
            if (string.IsNullOrEmpty(ArchCompanyId) && ArchCompanyIdValidationNeeded)
                return new List<string>();

            string jwt = await _authSessionManager.GetTokenAsync(false);
            if (string.IsNullOrEmpty(jwt))
            {
                return new List<string>();
            }

            var domain = _b2CConfig.ApiDomain;
            // The first key segment is parsed as the tenant GUID; a parse failure leaves
            // Guid.Empty and the query is still sent.
            Guid tenantId = Guid.Empty;
            try
            {
                if (!string.IsNullOrEmpty(ArchCompanyId))
                {
                    tenantId = Guid.Parse(ArchCompanyId.Split(';')[0]);
                }
            }
            catch
            {
                // ignored
            }

            GraphqlClientApi graphqlClientApi = new GraphqlClientApi(new Uri($"https://{domain}"), jwt, tenantId);
            
            var filterQuery = new RoleAssignmentFilterInput
            {
                CompanyId = new UuidOperationFilterInput()
                {
                    Eq = null
                },
                Role = new RoleFilterInput()
                {
                    Name = new StringOperationFilterInput()
                    {
                        Eq = "Contributor"
                    }
                }
            };
            var roleAssignmentQuery = new RoleAssignmentQueryBuilder().WithUser(
                new UserQueryBuilder().WithEmail());

            var roleAssignmentsQuery = new RoleAssignmentsCollectionSegmentQueryBuilder().WithItems(roleAssignmentQuery);

            var graphqlQuery = new QueryQueryBuilder().WithRoleAssignments(roleAssignmentsQuery, filter: filterQuery);
            var response = await graphqlClientApi.Query(graphqlQuery);

            var emails = new List<string>();
            if (response == null || response.Errors?.Count > 0 || response.Data?.RoleAssignments?.Items == null)
                return emails;

            foreach (var roleAssignment in response.Data.RoleAssignments.Items)
            {
                var email = roleAssignment?.User?.Email;
                if (!string.IsNullOrEmpty(email))
                    emails.Add(email);
            }

            return emails;
        }

        /// <summary>
        /// Lets GetAgentStatusAsync query even while the status still reads ConfigurationNotExist
        /// just after a successful Set; it is cleared after one successful query.
        /// </summary>
        public virtual bool DidAddNewConfiguration
        {
            get => _didAddNewConfiguration;
            set => Set(ref _didAddNewConfiguration, value);            
        }
        /// <summary>
        /// A change refreshes the icon and both agent commands, because their CanExecute depends on
        /// the agent state.
        /// </summary>
        public virtual string AgentStatusDescription
        {
            get => _agentStatusDescription;
            set
            {
                if (Set(ref _agentStatusDescription, value))
                {
                    OnPropertyChanged(nameof(AgentStatusIcon));
                    AutomaticConfigurationCommand.RaiseCanExecuteChanged();
                    ConfigureAgentCommand.RaiseCanExecuteChanged();                    
                }
            }
        }

        /// <summary>
        /// Connected shows success, NoPermissions a warning, and both error states an error; any
        /// other state shows the no-connection icon. The images are looked up in the application
        /// resources by key.
        /// </summary>
        public ImageSource AgentStatusIcon
        {
            get => AgentStatus switch
            {
                AgentStatusEnum.Connected => (ImageSource)System.Windows.Application.Current.FindResource("SuccessIcon"),
                AgentStatusEnum.NoPermissions => (ImageSource)System.Windows.Application.Current.FindResource("WizardWarningIcon"),
                AgentStatusEnum.ErrorDuringConnectionCheck or AgentStatusEnum.ConfigurationError => (ImageSource)System.Windows.Application.Current.FindResource("ErrorIcon"),
                _ => (ImageSource)System.Windows.Application.Current.FindResource("ConnectorNoConnectionIcon")
            };
        }
        public AgentStatusEnum AgentStatus
        {
            get => _agentStatus;
            set
            {
                if (Set(ref _agentStatus, value))
                {
                    OnPropertyChanged(nameof(AgentStatusIcon));
                    AutomaticConfigurationCommand.RaiseCanExecuteChanged();
                    ConfigureAgentCommand.RaiseCanExecuteChanged();
                }
            }
        }

       
        /// <summary>
        /// A new command instance is created on each access.
        /// </summary>
        public DelegateCommand ConfigureAgentCommand => new DelegateCommand(ConfigureAgent, CanConfigureAgent);

        private void ConfigureAgent()
        {
            _connectToCloudWizard?.ShowAgentConnectionWizzard();
        }
        /// <summary>
        /// Needs an agent client and a stored, verified key that equals the one being edited,
        /// outside load mode.
        /// </summary>
        private bool CanConfigureAgent()
        {
            if (_agentConfigurationClient == null)
                return false;

            return !ArchCompanyIdValidationNeeded && !string.IsNullOrEmpty(OriginalArchCompanyId) && !IsInLoadMode && OriginalArchCompanyId == ArchCompanyId;
        }

        /// <summary>
        /// Pairs the connector URL with its agent id, taken from the first available instance.
        /// </summary>
        internal class SccUrlWithAgentId
        {
            public string Url { get; set; }
            public Guid AgentId { get; set; }
        }

        /// <summary>
        /// Returns null while the instance list is still loading or empty; otherwise it returns the
        /// first instance.
        /// </summary>
        private SccUrlWithAgentId? GetCloudConnetorUrlAndAgentId()
        {
            var sccInstances = GetCloudConnetrorInstancesSync();
            if (sccInstances != null && sccInstances.Count > 0)
            {
                return new SccUrlWithAgentId() { Url = sccInstances[0].Url, AgentId = sccInstances[0].AgentId };
            }
            return null;
        }

        public AsyncCommand AutomaticConfigurationCommand => _automaticConfigurationCommand ??= new AsyncCommand(CloudConnectorAutomaticConfigurationAsync, CloudConnectorAutomaticConfigurationCanExecute);

        /// <summary>
        /// Configures the agent only when an instance with a non-empty id and URL exists, a key is
        /// stored, and the connection string uses SQL authentication rather than
        /// IntegratedSecurity. The result message, or a pending-check text on success, becomes the
        /// status.
        /// </summary>
        public async Task CloudConnectorAutomaticConfigurationAsync()
        {
            IsInLoadMode = true;
            try
            {
                var cloudConnectorUrlWithId = GetCloudConnetorUrlAndAgentId();
                
                if (cloudConnectorUrlWithId != null && cloudConnectorUrlWithId.AgentId != Guid.Empty && !String.IsNullOrEmpty(cloudConnectorUrlWithId.Url))
                {
                    if (!string.IsNullOrEmpty(_connectionStringProvider?.ConnectionString) && !string.IsNullOrEmpty(OriginalArchCompanyId) && !new SqlConnectionStringBuilder(_connectionStringProvider.ConnectionString).IntegratedSecurity)
                    {
                        string jwt = await _authSessionManager.GetTokenAsync(false);
                        if (string.IsNullOrEmpty(jwt))
                            return;

                        // The connection string is passed converted by ToSecureString, together
                        // with the instance URL, the agent id and the token.
                        var connectionStringResponse = await _agentConfigurationClient.ConfigureAgentAsync(cloudConnectorUrlWithId.Url, cloudConnectorUrlWithId.AgentId, jwt, _connectionStringProvider.ConnectionString.ToSecureString());
                        SetAgentStatus(connectionStringResponse.isSuccess ? "Trwa sprawdzanie..." : connectionStringResponse.Message, connectionStringResponse.Status);
                    }
                }
            }
            finally
            {
                IsInLoadMode = false;
            }            
        }

        /// <summary>
        /// Allowed only with no connector configured, a stored key that equals the current one and
        /// a connection string without IntegratedSecurity. Calling it may start the instance fetch,
        /// so it can return false until that fetch finishes and a requery runs.
        /// </summary>
        public bool CloudConnectorAutomaticConfigurationCanExecute()
        {
            if (_agentConfigurationClient == null || IsInLoadMode || ArchCompanyIdValidationNeeded)
            {
                return false;
            }
            if (!(AgentStatus == AgentStatusEnum.ConfigurationNotExist && !string.IsNullOrEmpty(OriginalArchCompanyId) && OriginalArchCompanyId == ArchCompanyId) || _connectionStringProvider == null)
            {
                return false;
            }

            var serviceInstance = GetCloudConnetorUrlAndAgentId();
            if (serviceInstance == null)
            {
                return false;
            }

            var csb = new SqlConnectionStringBuilder(_connectionStringProvider.ConnectionString);

            if (csb.IntegratedSecurity)
                return false;

            return true;
        }

        private List<ServiceInstanceDetails>? GetCloudConnetrorInstancesSync()
        {
            var now = DateTime.Now;
            // Example: with the default 1 minute, a read 90 seconds after the last fetch start
            // refreshes, and a read after 30 seconds reuses the task.
            bool shouldRefreshCache = now.Subtract(_sccInstancesCacheTime).TotalMinutes >= _sccInstancesCacheMinutes;

            // Invalidate stale null-result (e.g., from an earlier transient failure)
            bool shouldInvalidateNullResult = _currentSccInstancesTask?.IsCompleted == true
                                             && _currentSccInstancesTask.Status == TaskStatus.RanToCompletion
                                             && (_currentSccInstancesTask.Result?.Count ?? 0) == 0;

            // Starting a fetch also resets the cache time, so the lifetime is measured from the
            // start of the request, not from its completion.
            if (_currentSccInstancesTask == null || shouldRefreshCache || shouldInvalidateNullResult)
            {
                // Start a new fetch if none exists or cache expired or cache invalidated
                _currentSccInstancesTask = GetCloudConnectorInstancesAsync();
                _sccInstancesCacheTime = now;
            }

            // Check if instances are available without blocking
            if (_currentSccInstancesTask.IsCompleted && _currentSccInstancesTask.Status == TaskStatus.RanToCompletion)
            {
                // A completed fetch is returned synchronously; a faulted or canceled one falls
                // through to the null result without scheduling a requery.
                return _currentSccInstancesTask.Result ?? new List<ServiceInstanceDetails>();
            }
            else
            {
                // If not completed, start a background task to update the UI when ready
                if (!_currentSccInstancesTask.IsCompleted)
                {
                    _ = NotifyWhenSccInstancesLoadedAsync(_currentSccInstancesTask);
                }
                // Every read during a pending fetch schedules its own notifier, so several
                // requeries may follow one fetch.
                return null; // Return null since data is not yet available
            }
        }

        /// <summary>
        /// Waits for the fetch and then asks WPF to re-run CanExecute on the dispatcher, which
        /// reads the now-completed task.
        /// </summary>
        private async Task NotifyWhenSccInstancesLoadedAsync(Task<List<ServiceInstanceDetails>> fetchTask)
        {
            try
            {
                await fetchTask.ConfigureAwait(false);
            }
            catch
            {
                // ignored; exception is stored on the task
            }

            try
            {
                // Marshal to UI thread and re-evaluate command visibility/state
                System.Windows.Application.Current?.Dispatcher?.BeginInvoke(new System.Action(() =>
                {
                    CommandManager.InvalidateRequerySuggested();
                }));
            }
            catch
            {
                // ignore UI marshalling errors
            }
        }

        /// <summary>
        /// The exception handler turns any failure, including a missing client, into an empty list,
        /// which the cache treats as stale and retries on the next read.
        /// </summary>
        private async Task<List<ServiceInstanceDetails>> GetCloudConnectorInstancesAsync()
        {
            try
            {
                return await _agentConfigurationClient.GetConnectorAvailableInstancesAsync().ConfigureAwait(false);
            }
            catch (Exception)
            {
                return new List<ServiceInstanceDetails>();
            }
        }

        public void SetCloudConnectorInstancesCacheMinutes(int minutes)
        {
            _sccInstancesCacheMinutes = Math.Max(0, minutes);
        }

        /// <summary>
        /// Both this method and CancelCloudConnectorInstancesRequest only drop the stored task and
        /// reset the time, so the next read starts a new fetch; a running request is not stopped
        /// and its result is simply not read.
        /// </summary>
        public void InvalidateCloudConnectorInstancesCache()
        {
            _sccInstancesCacheTime = DateTime.MinValue;
            _currentSccInstancesTask = null;
        }

        public void CancelCloudConnectorInstancesRequest()
        {
            _currentSccInstancesTask = null;
            _sccInstancesCacheTime = DateTime.MinValue;
        }

        public virtual bool IsCloudConnectorAutomaticConfigurationPendingProp { get; set; }


        /// <summary>
        /// Does nothing without a connector link. The useLoadMode flag lets a caller that already
        /// holds IsInLoadMode skip toggling it here.
        /// </summary>
        private async Task RemoveCloudConnectorConnectionAsync(bool useLoadMode = true)
        {
            if (!HasConnectionToCloudConnector)
                return;

            try
            {
                if (useLoadMode)
                {
                    IsInLoadMode = true;
                }

                // Konfiguracja umieszczona w chmurze jest zależna od podanego agenta AgentListenerInfo.

                var endpoint = _agentConfigurationClient.GetAgentListenerInfo().Ip;
                // Without a token the method returns before deleting; finally still restores load
                // mode.
                string jwt = await _authSessionManager.GetTokenAsync(false);
                if (string.IsNullOrEmpty(jwt))
                    return;

                await _agentConfigurationClient.DeleteConfigureAgentAsync(endpoint, jwt);
            }
            finally
            {
                if (useLoadMode)
                {
                    IsInLoadMode = false;
                }
            }
        }

        /// <summary>
        /// True for any status other than ConfigurationNotExist and ConfigurationError, including
        /// the error-during-check state, as long as a client exists.
        /// </summary>
        public bool HasConnectionToCloudConnector => _agentConfigurationClient != null && AgentStatus != AgentStatusEnum.ConfigurationNotExist && AgentStatus != AgentStatusEnum.ConfigurationError;

        /// <summary>
        /// Ignores failed responses and other actions: a successful Set schedules a status check
        /// after the default 6000 ms, and a successful Delete takes its status from the response
        /// and drops the timer.
        /// </summary>
        private void AgentConfigurationClient_AgentStatusChanged(object sender, IAgentResponse e)
        {
            if (e == null)
                return;

            if (e.Action == AgentAction.Set && e.isSuccess)
            {
                DidAddNewConfiguration = true;
                SetAgentStatus("Trwa sprawdzanie...", e.Status);
                InitializeTimer();
            }
            else if (e.Action == AgentAction.Delete && e.isSuccess)
            {
                SetAgentStatus(e.Message, e.Status);
                _timer?.Stop();
                _timer = null;
            }
        }

        /// <summary>
        /// The interval is used only when the timer is created; an existing timer is restarted with
        /// its first interval, and one already running is left alone.
        /// </summary>
        private void InitializeTimer(int time = 6000)
        {
            if (_timer == null)
            {
                _timer = new System.Timers.Timer(time);

                _timer.Elapsed += (OnTimerElapsedAsync);
                _timer.AutoReset = false;
            }
            if (!_timer.Enabled)
                _timer.Start();
        }

        /// <summary>
        /// Runs on a timer thread and performs one status query; the timer is not restarted here.
        /// </summary>
        private async void OnTimerElapsedAsync(object sender, System.Timers.ElapsedEventArgs e)
        {
            _timer.Stop();
            await GetAgentStatusAsync();
        }
    

        /// <summary>
        /// The lock keeps the description and the status written as a pair when ticks and commands
        /// update them from different threads.
        /// </summary>
        private void SetAgentStatus(string message, AgentStatusEnum status)
        {
            lock (_lock)
            {
                AgentStatusDescription = message;
                AgentStatus = status;
            }
        }

        /// <summary>
        /// Asks the agent for its current status with the listener's IP and id and stores the
        /// reply; exceptions become ErrorDuringConnectionCheck with the inner message appended.
        /// </summary>
        private async Task GetAgentStatusAsync()
        {
            if (_isAgentStatusInProgress)
                return;

            // Skips polling when no connector exists, unless a configuration was just added and
            // the status has not caught up yet.
            if (AgentStatus == AgentStatusEnum.ConfigurationNotExist && !DidAddNewConfiguration)
                return;

            _isAgentStatusInProgress = true;

            // If the local configuration has disappeared, the status switches to
            // ConfigurationNotExist without contacting the agent.
            if (!_agentConfigurationClient.IsAgentConfigurationSet() && AgentStatus != AgentStatusEnum.ConfigurationNotExist)
            {
                SetAgentStatus("Brak konfiguracji Lorvomex Cloud Connector.", AgentStatusEnum.ConfigurationNotExist);
                _isAgentStatusInProgress = false;
                return;
            }

            try
            {
                AgentListenerInfo sccInfo = _agentConfigurationClient.GetAgentListenerInfo();

                var jwt = await _authSessionManager.GetTokenAsync(false);
                if (string.IsNullOrEmpty(jwt))
                    return;

                var result = await _agentConfigurationClient.GetAgentStatusAsync(sccInfo.Ip, sccInfo.Id, jwt);


                SetAgentStatus(result.Message, result.Status);

                // Clearing the flag after the first successful reply makes later ticks honour the
                // ConfigurationNotExist guard again.
                if (DidAddNewConfiguration)
                    DidAddNewConfiguration = false;
            }
            catch (Exception ex)
            {
                SetAgentStatus(ex.Message + ex.InnerException?.Message, AgentStatusEnum.ErrorDuringConnectionCheck);
            }
            finally
            {
                _isAgentStatusInProgress = false;
            }
        }

        /// <summary>
        /// Stores the command parameter as CurrentView so that bindings can switch the displayed
        /// sub-view.
        /// </summary>
        public DelegateCommand<string> ChangeView => _changeView ??= new DelegateCommand<string>(viewName => { OnChangeView(viewName); });

        void OnChangeView(string viewName)
        {
            CurrentView = viewName;
        }

        public string CurrentView
        {
            get => _currentView;
            set => Set(ref _currentView, value);
        }

        /// <summary>
        /// Set by the loading and disconnect flows, and read by the verify and remove commands.
        /// </summary>
        public bool HasAccessToFullFunctionality
        {
            get => _hasAccessToFullFunctionality;
            set => Set(ref _hasAccessToFullFunctionality, value);
        }

        public bool IsLoggedOnInit
        {
            get => _isLoggedOnInit;
            set => Set(ref _isLoggedOnInit, value);
        }

        public bool HasAdminRights
        {
            get => _hasAdminRights;
            set => Set(ref _hasAdminRights, value);
        }

        /// <summary>
        /// Desktop admin status combined with having a token at load; the cloud admin check builds
        /// on it.
        /// </summary>
        public bool HasDesktopAdminRightsAndIsLoggedIn
        {
            get => _hasDesktopAdminRightsAndIsLoggedIn;
            set => Set(ref _hasDesktopAdminRightsAndIsLoggedIn, value);
        }

        /// <summary>
        /// Hidden again after a disconnect, since no key remains to disconnect.
        /// </summary>
        public bool ShowDisconnectIntegrityKeyButton
        {
            get => _showDisconnectIntegrityKeyButton;
            set => Set(ref _showDisconnectIntegrityKeyButton, value);
        }
        #endregion public Properties


        #region IDisposable implementation

        /// <summary>
        /// Detaches one subscription of the status handler and disposes the timer so that no tick
        /// fires after the view model is released.
        /// </summary>
        public void Dispose()
        {
            if (_agentConfigurationClient != null)
            {
                _agentConfigurationClient.AgentConfigurationChanged -= AgentConfigurationClient_AgentStatusChanged;
            }

            _timer?.Dispose();
            _timer = null;
        }
        #endregion IDisposable implementation
    }
}
