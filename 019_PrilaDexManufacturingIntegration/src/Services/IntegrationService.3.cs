/*
 * Starts the external application as a COM automation object found by ProgID, then gets a factory
 * object from a stored application object and keeps both in fields shared with the rest of the
 * partial class. Failures are caught and returned as Error results rather than thrown. GetXFactory
 * reads _application, so that field must be set first, for example through SetApiXFactory.
 */
using PrilaDex.Manufacturing.Integration.Utils.Result;
using System;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService : IIntegrationService
    {
        public IResult InitalizeHMF(bool visibilty)
        {
            try
            {
                // If the ProgID is not registered, GetTypeFromProgID yields null and
                // CreateInstance throws, which the catch below turns into an Error.
                _hmfInstance = Activator.CreateInstance(Type.GetTypeFromProgID("HMF.AppIni"));
                if (_hmfInstance != null)
                {
                    _hmfInstance.SetModuleLicenseCode("HMI");

                    _hmfInstance.Visible = visibilty;
                    // The flag is set only after licensing and visibility succeed; if either
                    // throws, it stays as it was.
                    _initalized = true;
                    return new Success();
                }
                else
                    return new Error("Wystąpił problem z uruchomieniem aplikacji \"Handel ERP\" w trybie OLE Automation");
            }
            catch (Exception ex)
            {
                return new Error("Wystąpił problem z uruchomieniem aplikacji \"Handel ERP\" w trybie OLE Automation", ex);
            }
        }

        public IResult GetXFactory()
        {
            try
            {
                // If this throws, the previous _xFactory value is kept.
                _xFactory = _application.PropertyAp("HFactory");
                return new Success();
            }
            catch (Exception ex)
            {
                return new Error("Problem z pobraniem faktorii", ex);
            }
        }

        public object GetApiXFactory()
        {
            return _xFactory;
        }

        public object GetApiAppliaction()
        {
            return _application;
        }

        public void SetApiXFactory(object xFactory, object application)
        {
            _application = application;
            _xFactory = xFactory;
        }
    }
}
