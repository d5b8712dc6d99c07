/*
 * Opens the currency storage settings view through the shell navigator, with the view built on
 * demand by the service factory, and then records a page-view telemetry event. The navigation call
 * is not awaited, so telemetry is sent right after the view is requested rather than after it
 * appears.
 */
using System.Collections.Generic;
using PrilaDex.Common.Interfaces;
using PrilaDex.FK.Api.CurrencyStorageModule.View;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.Navigation.Interfaces;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Services
{
    public class AccountConfigurationUIService
    {
        private IShellNavigator2 shellNavigator;
        private PrilaDex.Common.Metadata.API.Services.IServiceFactory serviceFactory;

        public AccountConfigurationUIService(PrilaDex.Common.Metadata.API.Services.IServiceFactory serviceFactory, IShellNavigator2 shellNavigator)
        {
            this.serviceFactory = serviceFactory;
            this.shellNavigator = shellNavigator;
        }

        public void Configure()
        {
            shellNavigator.ShowViewAsync(() => serviceFactory.Resolve<ConfigurationView>(),
                                                              new FkOpenViewParams() { Title = "Magazyn walut - ustawienia" });

            SaveTelemetryTrack();
        }

        private void SaveTelemetryTrack()
        {
            // The telemetry service is resolved again on every call rather than kept in a field.
            var telemetryService = serviceFactory.Resolve<ITelemetryService>();
            var properties = new Dictionary<string, string>()
            {
                {"Operation", "Open"}
            };
            telemetryService.TrackPageView("Magazyn walut - ustawienia", properties, null);
        }
    }
}
