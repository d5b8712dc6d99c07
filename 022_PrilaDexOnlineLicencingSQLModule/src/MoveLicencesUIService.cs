/*
 * Checks whether the licences on this installation may be moved to a new target and, if so, sends
 * a new registration for them. CanMoveLicences gates both public entry points. MoveLicencesWithUI
 * asks for confirmation in a dialog, then calls MoveLicences and tells the user that registration
 * is pending. MoveLicences loads the registration data, resets the target ID and rebuilds the list
 * of licences to register so it holds only numbers starting with KIP or HRC. It then sends the
 * registration. Failures in the reset and in the send are wrapped in LicencingException with
 * distinct codes.
 */
using System;
using System.Linq;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Interfaces;
using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using PrilaDex.OnlineLicencing.Interfaces.Enums;
using PrilaDex.OnlineLicencing.Interfaces.Exceptions;
using PrilaDex.OnlineLicencing.ViewLayer.Views;
using Symfonia.Common.Application;
using Symfonia.Common.Defs;
using Symfonia.Common.Licencing.Interfaces;

namespace PrilaDex.OnlineLicencing.SQL.Module
{
    class MoveLicencesUIService : IMoveLicencesUIService
    {
        private ILicencingManager licencingManager;
        private IResetTargetIdTool resetTargetIdTool;
        private IRegistrationDataRepository registrationDataRepository;
        private IApplicationInfoProvider applicationInfoProvider;
        private IShowMessage showMessage;
        private IShellNavigator shellNavigator;

        /// <summary>
        /// Appended to the freshly loaded application name in MoveLicences.
        /// </summary>
        private const string NewTargetNameSuffix = @" -NEWTARGET-";

        public MoveLicencesUIService(ILicencingManager licencingManager, IResetTargetIdTool resetTargetIdTool,
            IRegistrationDataRepository registrationDataRepository, IApplicationInfoProvider applicationInfoProvider, IShowMessage showMessage, IShellNavigator shellNavigator)
        {
            this.licencingManager = licencingManager;
            this.resetTargetIdTool = resetTargetIdTool;
            this.registrationDataRepository = registrationDataRepository;
            this.applicationInfoProvider = applicationInfoProvider;
            this.showMessage = showMessage;
            this.shellNavigator = shellNavigator;
        }

        /// <summary>
        /// True only if all of these hold: the business line matches, registration data exists
        /// (main or temp), and local licence data has a licence of kind Seryjna or Proforma. That
        /// data must also include a KIP module plus at least one of FKF, HMF or STF. For example,
        /// KIP with HMF gives true, and KIP alone gives false.
        /// </summary>
        public bool CanMoveLicences
        {
            get
            {
                if (FApplication.ProductBusinessLine != @"Symfonia Kadry i Płace")
                    return false;

                RegistrationData registrationData = registrationDataRepository.GetRegistrationData();
                if (registrationData == null)
                    registrationData = registrationDataRepository.GetRegistrationDataTemp();
                if (registrationData == null)
                    return false;

                // licencja seryjna lub proforma
                var licenceData = licencingManager.GetLicenceData(LicenceSource.Local);
                // Because && binds tighter than ||, this returns false when the data is null or
                // when neither kind is present.
                if (licenceData == null || !licenceData.HasAnyLicencesWithKind(@"Seryjna") && !licenceData.HasAnyLicencesWithKind(@"Proforma"))
                    return false;

                // licencja kadrowa
                if (licenceData.Licences.Items.Any(l => l.Module == @"KIP"))
                    return licenceData.Licences.Items.Any(l => l.Module == @"FKF" || l.Module == @"HMF" || l.Module == @"STF");

                return false;
            }
        }

        public void MoveLicencesWithUI()
        {
            if (!CanMoveLicences)
                throw new LicencingException(@"Przeniesienie licencji jest niemożliwe",
                    @"LicenceMoveImpossible", null);

            var moveLicencesControl = FServiceLocator.GetInstance<MoveLicencesControl>();
            moveLicencesControl.ViewModel.WarningText = @"Uwaga! Nastąpi przeniesienie licencji z bazy Sage Symfonia." + "\n" + @"Operacja jest nieodwracalna!";
            this.shellNavigator.ShowDialog(moveLicencesControl, @"Przeniesienie licencji", WindowLayoutType.Autosize);
            // Any result other than true cancels, and nothing is moved.
            if (moveLicencesControl.ViewModel.DialogResult != true)
                return;

            MoveLicences();
            showMessage.ShowMessage("Dane zostały przesłane, licencja jest w trakcie rejestracji." + "\n" + "Odśwież informację o licencji." + "\n" +
                "Proces może potrwać ok. 15 minut.", null);
        }

        public void MoveLicences()
        {
            // Checked again here because this method is public and can be called without the
            // dialog.
            if (!CanMoveLicences)
                throw new LicencingException(@"Przeniesienie licencji jest niemożliwe", @"LicenceMoveImpossible", null);

            RegistrationData registrationData = registrationDataRepository.GetRegistrationData();
            if (registrationData == null)
                registrationData = registrationDataRepository.GetRegistrationDataTemp();
            if (registrationData == null)
                throw new LicencingException(@"Nie można przenieść licencji. Brak danych rejestracji.", @"NoRegistrationData", null);

            try
            {
                // The reset runs before the registration is built, so if it throws, nothing is
                // sent.
                this.resetTargetIdTool.ResetTargetId();
            }
            catch (Exception ex)
            {
                throw new LicencingException(@"Błąd resetowania TargetId", @"ResetTargetIdError", ex);
            }

            try
            {
                var oldTargetId = registrationData.TargetInfo.TargetId;

                // The old list is kept only as a source for the customer number and the licence
                // numbers, and the new empty list replaces it.
                var licencesToRegisterOld = registrationData.LicencesToRegister;
                registrationData.LicencesToRegister = new LicencesToRegister();
                registrationData.LicencesToRegister.CustomerNumber = licencesToRegisterOld.CustomerNumber;
                // The application info is reloaded from the provider rather than reused, so the
                // suffix is added once to a fresh name.
                registrationData.ApplicationInfo = this.applicationInfoProvider.GetApplicationInfo();
                registrationData.ApplicationInfo.ApplicationName += NewTargetNameSuffix;

                // bierzemy tylko licencje KIP i HRC
                foreach (LicenceToRegister licence in licencesToRegisterOld.Items)
                {
                    // Only the licence number is copied into each new entry. For example, KIP123
                    // and HRC9 are kept and FKF1 is dropped.
                    if (licence.LicenceNumber.StartsWith(@"KIP") || licence.LicenceNumber.StartsWith(@"HRC"))
                    {
                        LicenceToRegister licenceToRegister = new LicenceToRegister();
                        licenceToRegister.LicenceNumber = licence.LicenceNumber;
                        registrationData.LicencesToRegister.Items.Add(licenceToRegister);
                    }
                }

                // The registrationData object has already been changed in memory by the time the
                // send runs.
                this.licencingManager.SendRegistration(registrationData);
            }
            catch (Exception ex)
            {
                // Any exception in building or sending the registration ends up here, including
                // one from a missing TargetInfo or an old list of licences to register.
                throw new LicencingException(@"Błąd wysyłania rejestracji", @"SendRegistrationError", ex);
            }
        }
    }
}
