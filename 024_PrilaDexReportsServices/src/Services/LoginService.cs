/*
 * Handles signing a user in and out against the selected database and the ERP connector. Every
 * public method runs its body through the shared Executor, tagged with a LoginServiceMethod value
 * and its arguments. TryLogin checks the repositories' selected database and user, then hands off
 * to Login. Login matches the password, saves the selected catalog, clears cached state, loads the
 * worker's permissions, may take a session lock and starts ERP work in the company. If that start
 * fails, Login releases the lock and calls Logout, which clears state, drops the selected user and
 * ends the ERP work.
 */
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Models.Mappers;
using Symfonia.MF.Reports.Models.User;
using Symfonia.MF.Reports.Models.Utils;
using System;
namespace PrilaDex.Reports.Services.Services;

/// <summary>
/// Service for login operations
/// </summary>
public class LoginService : Symfonia.MF.Reports.Interface.IServices.ILoginService
{
    /// <summary>
    /// DatabaseRepository field
    /// </summary>
    private readonly Symfonia.MF.Reports.Interface.IObsoleteRepository.IDatabaseRepository _databaseRepository;

    /// <summary>
    /// UserRepository field
    /// </summary>
    private readonly Symfonia.MF.Reports.Interface.IObsoleteRepository.IUserRepository _userRepository;
    private readonly PrilaDex.Reports.Services.Interfaces.ICleanerService _cleanerService;
    private readonly Symfonia.MF.Reports.Interface.IServices.ISettingsService _settingsService;
    private readonly Symfonia.MF.Reports.Common.Language.MainManager.ILanguageManager _languageManager;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="databaseRepository">DatabaseRepository</param>
    /// <param name="userRepository">UserRepository</param>
    public LoginService(Symfonia.MF.Reports.Interface.IObsoleteRepository.IDatabaseRepository databaseRepository, Symfonia.MF.Reports.Interface.IObsoleteRepository.IUserRepository userRepository, PrilaDex.Reports.Services.Interfaces.ICleanerService cleanerService, Symfonia.MF.Reports.Interface.IServices.ISettingsService settingsService, Symfonia.MF.Reports.Common.Language.MainManager.ILanguageManager languageManager)
    {
        _databaseRepository = databaseRepository;
        _userRepository = userRepository;
        _cleanerService = cleanerService;
        _settingsService = settingsService;
        _languageManager = languageManager;
    }

    /// <inheritdoc/>
    public MethodExecutor<LoginServiceMethod> Executor { get; } = new();

    /// <inheritdoc/>
    public FeedbackMessage TryLogin(Symfonia.MF.Reports.Models.User.User user, string password, bool checkPassword = true) => Executor.ExecuteMethod(() =>
    {
        // The checks run in order: database, then selected user, then the disabled flag. A missing
        // user fails with no message. The disabled lookup uses ERPUserID, falling back to the
        // type's default when it has no value. The executor gets the literal text "Password"
        // instead of the real password argument.
        if (_databaseRepository.SelectedDatabase == null)
            return new FeedbackMessage(false, _languageManager.CommonManager.DatabaseNotSelected);
        if (_userRepository.SelectedUser == null)
            return new FeedbackMessage(false);
        if (_userRepository.IsDisabled(_userRepository.SelectedUser.ERPUserID.GetValueOrDefault()))
            return new FeedbackMessage(false, _languageManager.CommonManager.UserDisabled);

        // The repository's SelectedUser is passed on, not the user argument.
        return Login(_userRepository.SelectedUser, password, checkPassword);
    }, LoginServiceMethod.TryLogin, user, "Password", checkPassword);

    /// <inheritdoc/>
    public FeedbackMessage Login(Symfonia.MF.Reports.Models.User.User user, string password, bool checkPassword = true) => Executor.ExecuteMethod(() =>
    {
        if (user == null)
            return new FeedbackMessage(false, _languageManager.CommonManager.NoSelectedUser);
        // Passing checkPassword as false skips the comparison. Otherwise both strings are
        // lower-cased, so "Abc" and "aBC" match. Later steps read _userRepository.SelectedUser,
        // not the user argument.
        if (!checkPassword || user.ReportPassword.ToLower() == password.ToLower())
        {
            SaveSelectedDatabase();

            _cleanerService.CleanAll();

            ProductionWorkerPermissions erpWorkerPermissions = _userRepository.GetWorkerPermissions(_userRepository.SelectedUser.ID);
            _userRepository.SelectedUser.WorkerPermissions = UserMapper.ToWorkerPermissions(erpWorkerPermissions);

            // Single-session mode: an existing lock on this user ID rejects the login. Otherwise a
            // new lock is added, which the failure branch below has to remove again.
            if (_settingsService.GetSettingAllowMultiSession() == false)
            {
                if (_userRepository.IsLocked(_userRepository.SelectedUser.ID))
                    return new FeedbackMessage(false, _languageManager.CommonManager.DataLockedByUserOnDifferentSession);

                _userRepository.AddLock(_userRepository.SelectedUser.ID);
            }

            // ERP work starts only after permissions and any lock are in place.
            FeedbackMessage erpCompanyStartResult = Symfonia.MF.Reports.Core.ConnectorERP.StartNewWorkInCompany(_databaseRepository.SelectedDatabase);

            // A failed ERP start aborts the login only while Defs.LicenseTempFixParam is false.
            // When the flag is set, the failure is ignored and success is returned.
            if (erpCompanyStartResult.IsSuccess == false && !Symfonia.MF.Reports.Common.Defs.LicenseTempFixParam)
            {
                // The lock is deleted before Logout because Logout sets SelectedUser to null,
                // after which its ID could no longer be read. -1 is passed when no user is
                // selected.
                _userRepository.DeleteLock(_userRepository.SelectedUser?.ID ?? -1);
                Logout();
                return new FeedbackMessage(false, erpCompanyStartResult.MessageToUser);
            }
            return new FeedbackMessage(true);
        }
        else
            return new FeedbackMessage(false, _languageManager.CommonManager.IncorrectPassword);
    }, LoginServiceMethod.Login, user, "Password", checkPassword);

    /// <inheritdoc/>
    public void Logout() => Executor.ExecuteMethod(() =>
    {
        _cleanerService.CleanAll();
        _userRepository.SelectedUser = null;

        Symfonia.MF.Reports.Core.ConnectorERP.EndCurrentWorkInCompany();
    }, LoginServiceMethod.Logout);

    /// <inheritdoc/>
    public void SaveSelectedDatabase() => Executor.ExecuteMethod(() =>
    {
        try
        {
            // The file name is appended directly to the CommonDocuments folder path. The empty
            // catch lets login go on even if the write fails, for example when no database is
            // selected.
            string catalogPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments) + "PanelSelectedDatabase";
            catalogPath.XMLSerialize(_databaseRepository.SelectedDatabase.InitialCatalog);
        }
        catch
        {
        }
    }, LoginServiceMethod.SaveSelectedDatabase);


}
