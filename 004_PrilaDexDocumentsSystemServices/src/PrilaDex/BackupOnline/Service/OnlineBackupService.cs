/*
 * Exposes online backup to the application. TurnOn checks the stored connection settings and asks
 * the UI when they fail; only after that does it create the OnlineBackupWorker that
 * PerformBackupOperation uses. CheckParameters tests credentials typed by the user and saves them
 * through FortePoohService. The worker later re-reads the saved settings through the
 * GetStoredServiceParameters callback each time it connects. The first connection check's result
 * is cached in isConfigured, so later reads of IsServiceConfigured do not contact the service
 * again.
 */
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.BackupOnline.Service;
using PrilaDex.Common.Business;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.Puchatek.AppClient;
using Symfonia.Common.Defs;
using System;

namespace PrilaDex.BackupOnline.Service
{
    public class OnlineBackupService : IOnlineBackupService
    {
        private bool useService;
        /// <summary>
        /// Null until the first check; after that it holds the cached result, which only TurnOn
        /// replaces.
        /// </summary>
        private bool? isConfigured;
        /// <summary>
        /// Set only by TurnOn when configuration succeeds; null whenever the service is off.
        /// </summary>
        private OnlineBackupWorker worker;
        private readonly string ApiProduction = "https://api.archive-portal.example/api";
        private readonly string ApiStaging = "https://api-staging.archive-portal.example/api";
        private readonly string ApiTest = "https://api-test.archive-portal.example/api";
        private IOnlineBackupUIProvider _ui;

        public OnlineBackupService(IOnlineBackupUIProvider uiProvider)
        {
            _ui = uiProvider;
        }

        #region IOnlineBackupService

        public bool IsServiceConfigured
        {
            get
            {
                if (!isConfigured.HasValue)
                {
                    isConfigured = new OnlineBackupWorker(GetStoredServiceParameters, null).CheckConnection();
                }
                return isConfigured.Value;
            }
        }

        public bool UseOnlineBackup { get { return useService; } }

        /// <summary>
        /// Resets to off first, so a failed configuration leaves the service disabled. If the
        /// stored settings fail the check, the UI is asked for settings and its answer becomes the
        /// cached result; a null answer counts as failure.
        /// </summary>
        public void TurnOn()
        {
            worker = null;
            useService = false;
            if (!IsServiceConfigured)
            {
                isConfigured = CheckServiceParameters();
            }
            if (IsServiceConfigured)
            {
                useService = true;
                worker = new OnlineBackupWorker(GetStoredServiceParameters, ParseErrorMessage);
            }
        }

        public void TurnOff()
        {
            useService = false;
            worker = null;
        }

        /// <summary>
        /// A login prefix picks the environment and is stripped before use. "::TEST::user" becomes
        /// Test with login "user" (8 characters removed), "::PORTAL::user" becomes Staging (10
        /// removed), and anything else is Production. Parameters are saved only after the
        /// connection check passes, and login must not be null.
        /// </summary>
        public bool CheckParameters(string login, string password, out string errorMessage)
        {
            PoohServiceConnectionType connection = PoohServiceConnectionType.Production;
            if (login.StartsWith("::TEST::"))
            {
                connection = PoohServiceConnectionType.Test;
                login = login.Substring(8);
            }
            else if (login.StartsWith("::PORTAL::"))
            {
                connection = PoohServiceConnectionType.Staging;
                login = login.Substring(10);
            }
            if (new OnlineBackupWorker(delegate() { return PrepareParameters(login, password, connection); }, null).CheckConnection(out errorMessage))
            {
                IResult f = FortePoohService.SetParametersForOnlineBackup(connection, login, password);
                if (!f.Success)
                {
                    errorMessage = "Problem z zapisaniem parametrów połączenia";
                    return false;
                }
                else return true;
            }
            return false;
        }

        /// <summary>
        /// Needs a prior successful TurnOn; otherwise it returns the disabled message without
        /// contacting the service.
        /// </summary>
        public bool PerformBackupOperation(string companyNIP, string databaseName, string fileName, string sourcePath, out string errorMessage)
        {
            if (UseOnlineBackup)
            {
                // Dashes are removed from the NIP first, so "123-456-78-90" is sent as
                // "1234567890".
                return worker.PublishBackupFile(databaseName, NormalizeNIP(companyNIP), fileName, sourcePath, out errorMessage);
            }
            else
            {
                errorMessage = @"Funkcja online jest wyłączona.";
                return false;
            }
        }
        #endregion

        #region Private

        private string NormalizeNIP(string companyNIP)
        {
            if (companyNIP is null) return null;
            else return companyNIP.Replace("-", "");
        }

        private void ParseErrorMessage(OnlineBackupError error, string message)
        {
        }

        private OnlineBackupServiceParameters GetStoredServiceParameters()
        {
            // Only the user, password and connection type are used from the stored settings; the
            // other outputs are discarded.
            IResult r = FortePoohService.GetParameters(out bool _, out bool _, out bool _, out string u, out string p, out PoohServiceConnectionType t, out bool _, out bool _, out bool _);
            return PrepareParameters(u, p, t);
        }

        private bool CheckServiceParameters()
        {
            bool? isValidParameters = _ui.GetOnlineSettings();
            if (isValidParameters.HasValue)
            {
                return isValidParameters.Value;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Any connection type other than Test or Staging resolves to the production endpoint.
        /// </summary>
        private string GetAPIEndpoint(PoohServiceConnectionType type)
        {
            if (type == PoohServiceConnectionType.Test) return ApiTest;
            else if (type == PoohServiceConnectionType.Staging) return ApiStaging;
            else return ApiProduction;
        }

        private OnlineBackupServiceParameters PrepareParameters(string login, string pass, PoohServiceConnectionType connection)
        {
            return new OnlineBackupServiceParameters() { APIEndpoint = GetAPIEndpoint(connection), User = login, Password = pass, AppCode = "YOUR_APP_CODE" };
        }

        #endregion
    }
}
