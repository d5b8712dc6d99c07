/*
 * Opens and closes a firm in a COM application through late-bound dynamic calls, returning Success
 * or Error results instead of throwing. OpenFirm works only when _initalized is true; it stores
 * the application object from _hmfInstance and reads a process id from its HFactory property.
 * CloseFirm releases and clears that application object, so IsIntegrationWorking turns false.
 */
using System;
using PrilaDex.Manufacturing.Integration.Utils.EpEquipment;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using System.Runtime.InteropServices;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService : IIntegrationService
    {
        private dynamic _hmfInstance;
        private dynamic _application;
        private bool _initalized;
        private dynamic _xFactory;

        public bool IsIntegrationWorking
        {
            // True only between a successful OpenFirm and the next CloseFirm that reaches its
            // release step.
            get { return _application != null; }
        }

        public int? HMIProcessId { get; set; }

        public int AppSysLockId { get; set; }

        public bool IsFirstInitilizeFinished { get; set; }

        public DateTime LastResponding { get; set; }

        public IResult OpenFirm(string server, string database, string login, string password)
        {
            try
            {
                if (_initalized)
                {
                    // For example, server "srv" and database "db" give the connection text
                    // "SERVER=srv;DATABASE=db;".
                    _hmfInstance.OpenFirm(false, string.Format("SERVER={0};DATABASE={1};", server, database), login, password);
                    _application = _hmfInstance.GetApplication();

                    if (_application != null)
                    {
                        LastResponding = DateTime.Now;
                        try
                        {
                            _xFactory = _application.PropertyAp("HFactory");
                            // If reading the factory or converting its id fails, the open still
                            // succeeds, with HMIProcessId set to 0.
                            HMIProcessId = Convert.ToInt32(_xFactory.ProcessId);
                        }
                        catch
                        {
                            HMIProcessId = 0;
                        }

                        return new Success();
                    }

                    // Every failing path of OpenFirm resets HMIProcessId to 0.
                    HMIProcessId = 0;
                    return new Error("Wystąpił problem z otwarciem firmy w aplikacji Handel. Sprawdź aktywność licencji HMI w programie Symfonia Administracja.");

                }
                HMIProcessId = 0;
                return new Error("Brak aktywnej aplikacji Handel");
            }
            catch (Exception exception)
            {
                HMIProcessId = 0;
                return new Error("Wystąpił problem z otwarciem firmy w aplikacji Handel", exception);
            }
        }

        public IResult CloseFirm()
        {
            try
            {
                // With no instance there is nothing to close, so this counts as success.
                if (_hmfInstance == null)
                    return new Success();

                _hmfInstance.CloseFirm();
                // The COM reference is released before the field is nulled.
                Marshal.ReleaseComObject(_application);
                _application = null;
                return new Success();
            }
            catch (Exception ex)
            {
                return new Error("Problem z zamknięciem firmy", ex);
            }
        }
    }
}
