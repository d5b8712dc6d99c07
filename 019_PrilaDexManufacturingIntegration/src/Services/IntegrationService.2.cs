/*
 * Shuts down the external HMF session. CloseHmf asks the COM instance to close its firm, then
 * releases the factory, application and instance COM references. KillHMF ends the recorded process
 * and releases the same references. Both leave those fields null, and KillHMF also zeroes the
 * stored process and lock ids.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using PrilaDex.Manufacturing.Integration.Utils.Result;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService : IIntegrationService
    {
        public IntegrationService()
        {
            _initalized = false;
        }


        #region DECLARAIONS

        public Process AppProcess = Process.GetCurrentProcess();

        #endregion

        #region METHODS

        public IResult CloseHmf()
        {
            // With no instance this reports success at once, leaving the factory and application
            // fields untouched.
            if (_hmfInstance == null)
                return new Success();

            // Errors from CloseFirm are swallowed so the references below are still released, and
            // the result is Success either way.
            try
            {
                _hmfInstance.CloseFirm();
            }
            catch
            {
            }

            if (_xFactory != null)
            {
                Marshal.ReleaseComObject(_xFactory);
                _xFactory = null;
            }


            if (_application != null)
            {
                Marshal.ReleaseComObject(_application);
                _application = null;
            }

            if (_hmfInstance != null)
            {
                Marshal.ReleaseComObject(_hmfInstance);
                _hmfInstance = null;
            }


            return new Success();
        }

        public bool KillHMF(int? processID)
        {
            try
            {
                // A null or zero id gives false, and so does an id with no running process,
                // because GetProcessById throws into the catch. A process not named AMHMSQL is
                // left running but still gives true.
                if (processID != null && processID != 0)
                {
                    var process = Process.GetProcessById(processID.Value);

                    if (process != null && process.Id != 0 && process.ProcessName.Equals("AMHMSQL"))
                    {
                        // Kill runs on another task while this thread blocks in WaitForExit until
                        // the process ends.
                        Task.Factory.StartNew(() => { process.Kill(); });


                        process.WaitForExit();
                    }

                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        public bool KillHMF()
        {
            // The COM references and ids are cleared whatever this returns.
            var processKilled = KillHMF(HMIProcessId);


            try
            {
                if (_xFactory != null)
                {
                    Marshal.ReleaseComObject(_xFactory);
                    _xFactory = null;
                }

                if (_hmfInstance != null)
                {
                    Marshal.ReleaseComObject(_hmfInstance);
                    _hmfInstance = null;
                }


                if (_application != null)
                {
                    Marshal.ReleaseComObject(_application);
                    _application = null;
                }
            }
            catch (Exception)
            {
            }

            // With the id zeroed, a repeated call passes 0 and returns false without touching any
            // process.
            HMIProcessId = 0;
            AppSysLockId = 0;

            return processKilled;
        }

        #endregion
    }
}
