/*
 * Connects the signature module to the WinForms UI. The Provide methods open wizards that add own
 * or foreign e-signatures and e-stamps. The Confirm methods ask yes/no questions through
 * Messenger. GetSignsFromUI and ProvideSigningSettings show modal pickers. Each wizard is a
 * private CWizard with three steps: a source radio step, a NewSignParams parameters step and a
 * closing text step. The radio choice switches the NewSignParams panel, the finish handler copies
 * the entered name to the perform-step control, and Perform reads the selected panel to load a
 * certificate and pass it to FSigns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using Symfonia.Common.Users.UI;
using Symfonia.Common.Subjects.Persons;
using PrilaDex.UI.Forms;
using PrilaDex.UI.Controls;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Resources;
using PrilaDex.Sign.UI.Controls;
using PrilaDex.Sign.UI.Forms;
using PrilaDex.Tools;
using PrilaDex.DocumentsSystem.UI.temp.signs.Resources;
using PrilaDex.UI;

namespace PrilaDex.Sign.UI.Plugins
{
	/// <summary>
	/// Each Provide method wraps its work in a CResult. Any exception raised while checking input
	/// or building and showing a wizard is added to that result rather than rethrown, so callers
	/// must inspect the returned result to detect failure.
	/// </summary>
	public class UISignManagementPlugin : ISignDataProviderPlugin
	{
		public IResult ProvideAddNewForeignSignature(Guid contractorIdentifier)
		{
			CResult result = new CResult("UISignManagementPlugin.ProvideAddNewForeignSignature");
			try
			{
				// A foreign signature is tied to a contractor. An empty id is therefore turned
				// into an error in the result, and no wizard is opened.
				if (contractorIdentifier == Guid.Empty)
				{
					throw new Exception("Kontrahent nie został wybrany");
				}
				WizardService.Show(new AddNewForeignSignatureWizard(contractorIdentifier));
			}
			catch (Exception er)
			{
				result.Add(er);
			}
			return result;
		}

		public IResult ProvideAddNewOwnSignature(Guid userPersonIdentifier)
		{
			CResult result = new CResult("UISignManagementPlugin.ProvideAddNewOwnSignature");
			try
			{
				// An empty id means "use the logged-in user's person" unless the user holds the
				// foreign-sign access right. With that right the id stays empty, and the wizard
				// later takes the person from NewSignParams.SelectedPersonGuid.
				if (userPersonIdentifier == Guid.Empty)
				{
					if (!SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_ForeignSignAccess))
					{
						IIdentifier userId;
						SCTUtility.Verify(FLoginService.GetCurrentUserId(out userId));
						IPerson person;
						SCTUtility.Verify(FPersons.GetPersonByUserId(userId, out person));
						// A user account with no linked person cannot own a signature, so the
						// method stops here with an explanatory message in the result.
						if(person == null)
						{
							throw new Exception("Zalogowany użytkownik nie jest osobą i nie może mieć przypisanego e-Podpisu.\nAby dodać nowy e-Podpis zaloguj się na aktywnego użytkownika będącego osobą.");
						}
						userPersonIdentifier = person.Id.GuidId;
					}
				}
				WizardService.Show(new AddNewOwnSignatureWizard(userPersonIdentifier));
			}
			catch (Exception er)
			{
				result.Add(er);
			}
			return result;
		}

		public IResult ProvideAddNewForeignStamp(Guid contractorIdentifier)
		{
			CResult result = new CResult("UISignManagementPlugin.ProvideAddNewForeignStamp");
			try
			{
				if (contractorIdentifier == Guid.Empty)
				{
					throw new Exception("Kontrahent nie został wybrany");
				}
				WizardService.Show(new AddNewForeignStampWizard(contractorIdentifier));
			}
			catch (Exception er)
			{
				result.Add(er);
			}
			return result;
		}

		public IResult ProvideAddNewOwnStamp(Guid companyIdentifier)
		{
			CResult result = new CResult("UISignManagementPlugin.ProvideAddNewOwnStamp");
			try
			{
				// Own stamps fall back to the current company when no id is given. Foreign stamps
				// and signatures reject an empty contractor id instead.
				if (companyIdentifier == Guid.Empty)
				{
					companyIdentifier = CommonDataService.Company.CompanyId.GuidId;
				}
				WizardService.Show(new AddNewOwnStampWizard(companyIdentifier));
			}
			catch (Exception er)
			{
				result.Add(er);
			}
			return result;
		}

		/// <summary>
		/// delete starts as false and only a Yes answer sets it to true. The multiple flag only
		/// chooses between singular and plural wording, and the returned result carries no error
		/// from this method.
		/// </summary>
		public IResult ConfirmDeleteSignature(bool multiple, out bool delete)
		{
			CResult result = new CResult("UISignManagementPlugin.ConfirmDeleteSignature");
			delete = false;
			if (Messenger.AskYesNo(multiple ? SignTextResource.ConfirmSignaturesDelete : SignTextResource.ConfirmSignatureDelete) ==
				MessengerResult.Yes)
				delete = true;
			return result;
		}

		public IResult ConfirmDeleteStamp(bool multiple, out bool delete)
		{
			CResult result = new CResult("UISignManagementPlugin.ConfirmDeleteStamp");
			delete = false;
			if (Messenger.AskYesNo(multiple ? SignTextResource.ConfirmStampsDelete : SignTextResource.ConfirmStampDelete) ==
				MessengerResult.Yes)
				delete = true;
			return result;
		}

		/// <summary>
		/// Works like the delete confirmations: confirmed is true only after a Yes answer, and
		/// multiple only picks the wording.
		/// </summary>
		public IResult ConfirmInvertSignatureActivity(bool multiple, out bool confirmed)
		{
			CResult result = new CResult("UISignManagementPlugin.ConfirmInvertSignatureActivity");
			confirmed = false;
			if (Messenger.AskYesNo(multiple ? SignTextResource.ConfirmSignaturesInvertActivity : SignTextResource.ConfirmSignatureInvertActivity) ==
				MessengerResult.Yes)
				confirmed = true;
			return result;
		}

		public IResult ConfirmInvertStampActivity(bool multiple, out bool confirmed)
		{
			CResult result = new CResult("UISignManagementPlugin.ConfirmInvertStampActivity");
			confirmed = false;
			if (Messenger.AskYesNo(multiple ? SignTextResource.ConfirmStampsInvertActivity : SignTextResource.ConfirmStampInvertActivity) ==
				MessengerResult.Yes)
				confirmed = true;
			return result;
		}

		/// <summary>
		/// The question text depends on sign.Stamp and embeds sign.Name at {0}. There is no try
		/// block, so an exception here, such as dereferencing a null sign, goes straight to the
		/// caller instead of into the result.
		/// </summary>
		public IResult ConfirmSetAsDefault(ISign sign, out bool confirmed)
		{
			CResult result = new CResult("UISignManagementPlugin.ConfirmSetAsDefault");
			confirmed = false;
			string message = sign.Stamp ? "Czy ustawić e-Pieczęć '{0}' jako domyślną?" : "Czy ustawić e-Podpis '{0}' jako domyślny?";
			MessengerResult messageResult = Messenger.AskYesNo(string.Format(message, sign.Name));
			if (messageResult == MessengerResult.Yes)
				confirmed = true;
			return result;
		}

		public IResult GetSignsFromUI(out List<ISign> outSign, List<IListedDetailedElementFeatureGroupValue> filters, 
			bool SingleOnly, bool own, bool stamp)
		{
			CResult result = new CResult("UISignManagementPlugin.GetSignsFromUI");
			outSign = new List<ISign>();
			try
			{
				// The two flags select one of four element types. Own plus stamp gives OwnStamp,
				// own alone gives OwnSignature, stamp alone gives ForeignStamp, and neither gives
				// ForeignSignature. The single & gives the same result as && because both operands
				// are plain bools.
				IListedDetailedElementType elementGroup = null;
				if(own & stamp) elementGroup = new OwnStampElementType();
				else if(own && !stamp) elementGroup= new OwnSignatureElementType();
				else if(!own & stamp) elementGroup = new ForeignStampElementType();
				else elementGroup = new ForeignSignatureElementType();
				
				// The filters and SingleOnly are passed unchanged to the picker form, which lists
				// elements of the chosen type.
				ChooseElementsForm chooseElementsForm = new ChooseElementsForm(
					elementGroup,
					filters,
					SingleOnly,
					false,
					false,
					false,
					false
				);
				DialogResult dresult = chooseElementsForm.ShowDialog();
				if (dresult == DialogResult.OK)
				{
					// Only signature and stamp elements add their Sign to the output; any other
					// selected element is skipped. If the dialog is not confirmed with OK, outSign
					// stays empty and the result carries no error.
					foreach (IListedDetailedElement item in chooseElementsForm.SelectedData)
					{
						if(item is SignatureElement)
							outSign.Add((item as SignatureElement).Sign);
						if(item is StampElement)
							outSign.Add((item as StampElement).Sign);
					}
				}
				// The form is disposed only after its SelectedData has been copied into outSign,
				// because the Sign objects are read from that selection.
				chooseElementsForm.Dispose();
			}
			catch (Exception er)
			{
				result.Add(er);
			}
			return result;
		}

		/// <summary>
		/// Returns the dialog's SigningData when the user confirms with OK, and null for any other
		/// dialog result.
		/// </summary>
		public ISignable ProvideSigningSettings(bool chooseSelection, bool chooseSign)
		{
			FormSigningSettings signingSettings = new FormSigningSettings(chooseSelection, chooseSign);
			if (signingSettings.ShowDialog() == DialogResult.OK)
			{
				return signingSettings.SigningData;
			}
			return null;
		}

		/// <summary>
		/// The _sign field is filled by Perform and displayed by NotifyShowDetails. _personGuid may
		/// start empty and is then filled when the parameters step finishes.
		/// </summary>
		private class AddNewOwnSignatureWizard : CWizard
		{
			private WizPerformSignDetails _detailsControl;
			private Dictionary<int, string> _radios;
			private ISign _sign = null;
			private Guid _personGuid = Guid.Empty;
			private NewSignParams newSignParamsCtrl = null;
			public AddNewOwnSignatureWizard(Guid personGuid)
			{
				_personGuid = personGuid;
				_radios = new Dictionary<int, string>();
				_detailsControl = new WizPerformSignDetails(NotifyShowDetails, false);

				// The second argument is true only when no person was given. This pairs with
				// FinishSignParamsStep, which reads SelectedPersonGuid in that case.
				newSignParamsCtrl = new NewSignParams(false,_personGuid == Guid.Empty);

				PerformStep = new WizardPerform(_detailsControl);

				_radios.Add(0, "Wczytaj z pliku");
				_radios.Add(1, "Wczytaj z magazynu certyfikatów");
				Steps.Add(0, new RadioWizardStep("Źródło e-Podpisu", "Wskaż źródło", _radios, NotifySignSourceStep));
				Steps.Add(1, new CustomWizardStep<NewSignParams>("Parametry",
					newSignParamsCtrl, FinishSignParamsStep));
				Steps.Add(2, new TextWizardStep("Zakończenie", "Potwierdź dodanie nowego e-Podpisu."));

				Title = "Nowy e-Podpis (własny)";
				Description = "Dodawanie nowego Własnego e-Podpisu";
				HelpKeyWord = "150136";
			}

			/// <summary>
			/// The radio indices are 0 and 1, while the NewSignParams file and store panels are 1
			/// and 2. For example, choosing the certificate-store option (index 1) switches to
			/// panel 2, which Perform treats as the store source.
			/// </summary>
			private void NotifySignSourceStep(int index)
			{
				newSignParamsCtrl.SwitchPanel(index + 1);
			}

			/// <summary>
			/// Validation decides whether the step may finish. Only on success is the name copied
			/// to the perform-step control and, if no owner was set yet, the picked person adopted.
			/// </summary>
			private bool FinishSignParamsStep()
			{
				bool ok = newSignParamsCtrl.ValidateControl();
				if (ok)
				{
					_detailsControl.SignName = newSignParamsCtrl.SignName;
					if (_personGuid == Guid.Empty)
					{
						_personGuid = newSignParamsCtrl.SelectedPersonGuid;
					}
				}
				return ok;
			}

			/// <summary>
			/// Opens a modal details form for the signature created by Perform. Before a successful
			/// Perform, _sign is null and only a message is shown.
			/// </summary>
			private void NotifyShowDetails()
			{
				if (_sign != null)
				{
					FormSignDetails detailsForm = new FormSignDetails(_sign);
					detailsForm.ShowDialog();
					detailsForm.Dispose();
				}
				else
					Messenger.ShowMessage(TextResource.errSignNull);
			}

			public override void Perform()
			{
				CResult result = new CResult("AddNewOwnSignatureWizard.Perform");
				try
				{
					// The person can still be empty if neither the caller nor the parameters step
					// supplied one, so this is checked again before any certificate is read.
					if (_personGuid == Guid.Empty)
					{
						throw new Exception("Podany użytkownik nie jest pełnym, widocznym użytkownikiem i nie może mieć przypisanego e-Podpisu.\nAby dodać nowy e-Podpis zaloguj się na aktywnego użytkownika widocznego na liście użytkowników.");
					}

					string source = "";
					X509Certificate cert2 = null;
					// Panel 1 loads a certificate file with its password and marks the key
					// exportable. Panel 2 takes the certificate chosen from the store. Panel 100
					// loads nothing, so cert2 stays null and source stays empty when the add call
					// runs. Any other index shows a not-implemented message and returns without
					// adding.
					switch (newSignParamsCtrl.SelectedPanelIndex)
					{
						//file
						case 1:
							source = "Z pliku";
							cert2 = new X509Certificate(newSignParamsCtrl.FilePath, newSignParamsCtrl.Password, X509KeyStorageFlags.Exportable);
							break;
						//storage
						case 2:
							source = "Z magazynu certyfikatów";
							cert2 = newSignParamsCtrl.Certificate;
							break;
						case 100:
							break;
						default:
							Messenger.ShowMessageNotImplemented();
							return;
					}

					if (cert2 != null)
					{
						// X509Certificate2 is built from the loaded certificate because it exposes
						// HasPrivateKey and SignatureAlgorithm, which the base X509Certificate
						// class does not.
						X509Certificate2 newCert2 = new X509Certificate2(cert2);

						//jeżeli wczytany - z pliku czy też magazynu trzeba to tak naprawdę weryfikować czy ma flagę setow prywatnośc, chociaż w przypadku z pliku jest to widoczne
						if (!newCert2.HasPrivateKey && newSignParamsCtrl.SelectedPanelIndex != 2) //kolejny warunek pozwala dodawać certyfikaty bez klucza prywatnego z magazynu
						{
							// A file without a private key is rejected. A certificate from the
							// store (panel 2) is accepted even without one.
							throw new Exception("Brak klucza prywatnego, certyfikat nie może być podpisem");
						}

						//Blokada dodawania podpisów i pieczęci korzystajacych z innych algorytmów niż RSA i DSA(.net wywala się na takich certyfikatach)
						if (newCert2.SignatureAlgorithm.FriendlyName != null && (!(newCert2.SignatureAlgorithm.FriendlyName.ToUpper().Contains("RSA")
							|| newCert2.SignatureAlgorithm.FriendlyName.ToUpper().Contains("DSA")) || newCert2.SignatureAlgorithm.FriendlyName.ToUpper().Contains("ECDSA")))
							throw new Exception(string.Format("Nie można użyć podpisu korzystającego z algorytmu {0} ", newCert2.SignatureAlgorithm.FriendlyName));
					}

					// On success the out parameter stores the new signature in _sign, which the
					// details button on the perform step then shows.
					result.CheckAndVerify(FSigns.AddOwnSignatureFromCert(cert2, newSignParamsCtrl.SignName,
						_personGuid, newSignParamsCtrl.SignDefault, source, out _sign));
				}
				catch (Exception er)
				{
					// On failure the error is attached to the perform-step control and shown at
					// once, and _sign keeps its previous value.
					result.Add(er);
					_detailsControl.ResError = result;
					Messenger.ShowError(result);
				}
			}
		}

		/// <summary>
		/// Adds a contractor's signature. Unlike the own-signature wizard, it runs no private-key
		/// or algorithm check before handing the certificate to FSigns.
		/// </summary>
		private class AddNewForeignSignatureWizard : CWizard
		{
			private WizPerformSignDetails _detailsControl;
			private Dictionary<int, string> _radios;
			private ISign _sign = null;
			private Guid _contractorIdentifier = Guid.Empty;
			private NewSignParams newSignParamsCtrl = new NewSignParams(false, false);
			public AddNewForeignSignatureWizard(Guid contractorIdentifier)
			{
				_contractorIdentifier = contractorIdentifier;
				_radios = new Dictionary<int, string>();
				_detailsControl = new WizPerformSignDetails(NotifyShowDetails, false);
				PerformStep = new WizardPerform(_detailsControl);

                // The password field is hidden for foreign signatures, yet Perform still passes
                // the Password property when loading a certificate file.
                newSignParamsCtrl.PasswordVisible = false;
                _radios.Add(0, "Wczytaj z pliku");
				_radios.Add(1, "Wczytaj z magazynu certyfikatów");
				Steps.Add(0, new RadioWizardStep("Źródło e-Podpisu", "Wskaż źródło", _radios, NotifySignSourceStep));
				Steps.Add(1, new CustomWizardStep<NewSignParams>("Parametry",
						newSignParamsCtrl, FinishSignParamsStep));
				Steps.Add(2, new TextWizardStep("Zakończenie", "Potwierdź dodanie nowego e-Podpisu."));

				Title = "Nowy e-Podpis (obcy)";
				Description = "Dodawanie nowego obcego e-Podpisu";
				HelpKeyWord = "150205";
			}

			private void NotifySignSourceStep(int index)
			{
				newSignParamsCtrl.SwitchPanel(index + 1);
			}

			private bool FinishSignParamsStep()
			{
				bool ok = true;
				ok = newSignParamsCtrl.ValidateControl();
				if(ok)
					_detailsControl.SignName = newSignParamsCtrl.SignName;
				return ok;
			}

			private void NotifyShowDetails()
			{
				if (_sign != null)
				{
					FormSignDetails detailsForm = new FormSignDetails(_sign);
					detailsForm.ShowDialog();
					detailsForm.Dispose();
				}
				else
					Messenger.ShowMessage(TextResource.errSignNull);
			}

			public override void Perform()
			{
				CResult result = new CResult("AddNewForeignSignatureWizard.Perform");
				try
				{
					// Repeats the check made in ProvideAddNewForeignSignature, so the wizard
					// refuses an empty contractor even if it is built some other way.
					if (_contractorIdentifier == Guid.Empty)
					{
						throw new Exception("Kontrahent nie został wybrany");
					}
				
					string source = "";
					X509Certificate cert2 = null;
				
					switch (newSignParamsCtrl.SelectedPanelIndex)
					{
						//file
						case 1:
							source = "Z pliku";
							cert2 = new X509Certificate(newSignParamsCtrl.FilePath, newSignParamsCtrl.Password, X509KeyStorageFlags.Exportable);
							break;
						//storage
						case 2:
							source = "Z magazynu certyfikatów";
							cert2 = newSignParamsCtrl.Certificate;
							break;
						case 100:
							break;
						default:
							Messenger.ShowMessageNotImplemented();
							return;
					}
					// Receives a null certificate and empty source when panel 100 was selected;
					// panel selection otherwise works as in the own-signature wizard.
					result.CheckAndVerify(FSigns.AddContractorSignatureFromCert(cert2, newSignParamsCtrl.SignName,
						_contractorIdentifier, newSignParamsCtrl.SignDefault, source, out _sign));
				}
				catch (Exception er)
				{
					result.Add(er);
					_detailsControl.ResError = result;
					Messenger.ShowError(result);
				}
			}
		}

		/// <summary>
		/// Adds a company stamp from one of three sources, including generating a new one. The
		/// radio indices map directly to panels (0 generate, 1 file, 2 store), so
		/// NotifySignSourceStep passes the index without adding one.
		/// </summary>
		private class AddNewOwnStampWizard : CWizard
		{
			private Dictionary<int, string> _radios;
			private WizPerformSignDetails _detailsControl;
			private ISign _sign = null;
			private Guid _companyIdentifier = Guid.Empty;
			private NewSignParams newStampParamsCtrl = new NewSignParams(true, false);
			public AddNewOwnStampWizard(Guid companyIdentifier)
			{
				_companyIdentifier = companyIdentifier;
				_radios = new Dictionary<int, string>();
				_detailsControl = new WizPerformSignDetails(NotifyShowDetails, true);
				PerformStep = new WizardPerform(_detailsControl);

				_radios.Add(0, "Utwórz nową");
                _radios.Add(1, "Wczytaj z pliku");
                _radios.Add(2, "Wczytaj z magazynu certyfikatów");
                Steps.Add(0, new RadioWizardStep("Źródło e-Pieczęci", "Wskaż źródło", _radios, NotifySignSourceStep));
				Steps.Add(1, new CustomWizardStep<NewSignParams>("Parametry",
					newStampParamsCtrl, FinishStampParamsStep));
				Steps.Add(2, new TextWizardStep("Zakończenie", "Potwierdź dodanie nowej e-Pieczęci."));

				Title = "Nowa e-Pieczęć (własna)";
				Description = "Dodawanie nowej własnej e-Pieczęci";
				HelpKeyWord = "150206";
				// The company e-mail is prefilled only when company data is loaded. The user can
				// still edit it on the generate panel.
				if (CommonDataService.Company != null)
					newStampParamsCtrl.FirmEmail = CommonDataService.CompanyMail;
            }
			
			private bool FinishStampParamsStep()
			{
				bool ok = true;
				ok = newStampParamsCtrl.ValidateControl();
				if(ok)
					_detailsControl.SignName = newStampParamsCtrl.SignName;
				return ok;
			}

			private void NotifySignSourceStep(int index)
			{
				newStampParamsCtrl.SwitchPanel(index);
			}

			private void NotifyShowDetails()
			{
				if (_sign != null)
				{
					FormSignDetails detailsForm = new FormSignDetails(_sign);
					detailsForm.ShowDialog();
					detailsForm.Dispose();
				}
				else
					Messenger.ShowMessage("Brak certyfikatu do wyświetlenia.");
			}

			public override void Perform()
			{
				CResult result = new CResult("AddNewOwnStampWizard.Perform");
				try
				{
				    string source = "";
				    X509Certificate cert2 = null;
				    bool addFromCert = true;

				    switch (newStampParamsCtrl.SelectedPanelIndex)
				    {
				        //generate
				        case 0:
				            // Generation uses the company together with the e-mail, name and
				            // validity dates entered on the generate panel. addFromCert is then
				            // cleared so that no certificate-based add follows.
				            result.CheckAndVerify(FSigns.GenerateAndSaveNewOwnStamp(CommonDataService.Company,
				                newStampParamsCtrl.FirmEmail, newStampParamsCtrl.Sign.Name,
				                newStampParamsCtrl.Sign.Validfrom, newStampParamsCtrl.Sign.Validto,
				                0,
				                newStampParamsCtrl.SignDefault, out _sign));
				            addFromCert = false;
				            break;
				        //file
				        case 1:
				            source = "Z pliku";
				            cert2 = new X509Certificate(newStampParamsCtrl.FilePath, newStampParamsCtrl.Password,
				                X509KeyStorageFlags.Exportable);
				            break;
				        //storage
				        case 2:
				            source = "Z magazynu certyfikatów";
				            cert2 = newStampParamsCtrl.Certificate;
				            break;
				        case 100:
				            break;
				        // Unlike the other wizards, an unknown panel does not return early. It
				        // clears addFromCert and falls through to the shared error check below.
				        default:
				            Messenger.ShowMessageNotImplemented();
				            addFromCert = false;
				            break;
				    }

				    if (addFromCert)
				    {
				        if (cert2 != null)
				        {
				            X509Certificate2 newCert2 = new X509Certificate2(cert2);

				            //jeżeli wczytany - z pliku czy też magazynu trzeba to tak naprawdę weryfikować czy ma flagę setow prywatnośc,
				            //chociaż w przypadku z pliku jest to widoczne
				            if (!newCert2.HasPrivateKey && newStampParamsCtrl.SelectedPanelIndex != 2)
				            {
				                //kolejny warunek pozwala dodawać certyfikaty bez klucza prywatnego z magazynu
				                throw new Exception("Brak klucza prywatnego, certyfikat nie może być pieczęcią");
				            }

				            //Blokada dodawania podpisów i pieczęci korzystajacych z innych algorytmów
				            //niż RSA i DSA(.net wywala się na takich certyfikatach)
				            if (newCert2.SignatureAlgorithm.FriendlyName != null && (!(newCert2.SignatureAlgorithm.FriendlyName.ToUpper().Contains("RSA")
				                    || newCert2.SignatureAlgorithm.FriendlyName.ToUpper().Contains("DSA")) || newCert2.SignatureAlgorithm.FriendlyName.ToUpper().Contains("ECDSA")))
				                throw new Exception(string.Format("Nie można użyć podpisu korzystającego z algorytmu {0} ",
				                    newCert2.SignatureAlgorithm.FriendlyName));
				        }
				        // Runs for panels 1, 2 and 100. For panel 100 the certificate is null and
				        // the source is empty.
				        result.CheckAndVerify(FSigns.AddOwnStampFromCert(cert2, newStampParamsCtrl.SignName,
				            _companyIdentifier, newStampParamsCtrl.SignDefault, source, out _sign));
				    }
                }
				catch (Exception er)
				{
					result.Add(er);
				}
				// Errors are reported after the try block, based on result.Error rather than only
				// inside the catch. A failure from either FSigns call is therefore shown the same
				// way as a thrown exception.
				if(result.Error)
				{
					_detailsControl.ResError = result;
					Messenger.ShowError(result);
				}
			}
		}

		/// <summary>
		/// Adds a contractor's stamp. The empty-contractor check happens only in
		/// ProvideAddNewForeignStamp, and no private-key or algorithm check is made here.
		/// </summary>
		private class AddNewForeignStampWizard : CWizard
		{
			private Dictionary<int, string> _radios;
			private WizPerformSignDetails _detailsControl;
			private ISign _sign = null;
			private Guid _contractorIdentifier = Guid.Empty;
			private NewSignParams newStampParamsCtrl = new NewSignParams(true, false);
			public AddNewForeignStampWizard(Guid contractorIdentifier)
			{
				_contractorIdentifier = contractorIdentifier;
				_radios = new Dictionary<int, string>();
				_detailsControl = new WizPerformSignDetails(NotifyShowDetails, true);
				PerformStep = new WizardPerform(_detailsControl);

				_radios.Add(0, "Wczytaj z pliku");
				_radios.Add(1, "Wczytaj z magazynu certyfikatów");
				Steps.Add(0, new RadioWizardStep("Źródło e-Pieczęci", "Wskaż źródło", _radios, NotifySignSourceStep));
				Steps.Add(1, new CustomWizardStep<NewSignParams>("Parametry",
					newStampParamsCtrl, FinishStampParamsStep));
				Steps.Add(2, new TextWizardStep("Zakończenie", "Potwierdź dodanie e-Pieczęci."));

				Title = "Nowa e-Pieczęć (obca)";
				Description = "Dodawanie nowej obcej e-Pieczęci";
				HelpKeyWord = "150206";
			}

			private bool FinishStampParamsStep()
			{
				bool ok = true;
				ok = newStampParamsCtrl.ValidateControl();
				if (ok)
					_detailsControl.SignName = newStampParamsCtrl.SignName;
				return ok;
			}

			private void NotifySignSourceStep(int index)
			{
				// The radio indices 0 and 1 map to the file and store panels 1 and 2, the same as
				// in the signature wizards.
				newStampParamsCtrl.SwitchPanel(index + 1);
			}

			private void NotifyShowDetails()
			{
				if (_sign != null)
				{
					FormSignDetails detailsForm = new FormSignDetails(_sign);
					detailsForm.ShowDialog();
					detailsForm.Dispose();
				}
				else
					Messenger.ShowMessage("Brak certyfikatu do wyświetlenia.");
			}

			public override void Perform()
			{
				CResult result = new CResult("AddNewForeignStampWizard.Perform");
				try
				{
					string source = "";
					X509Certificate cert2 = null;

					switch (newStampParamsCtrl.SelectedPanelIndex)
					{
						//file
						case 1:
							source = "Z pliku";
							cert2 = new X509Certificate(newStampParamsCtrl.FilePath, newStampParamsCtrl.Password, X509KeyStorageFlags.Exportable);
							break;
						//storage
						case 2:
							source = "Z magazynu certyfikatów";
							cert2 = newStampParamsCtrl.Certificate;
							break;
						case 100:
							break;
						default:
							Messenger.ShowMessageNotImplemented();
							return;
					}

					result.CheckAndVerify(FSigns.AddContractorStampFromCert(cert2, newStampParamsCtrl.SignName,
						_contractorIdentifier, newStampParamsCtrl.SignDefault, source, out _sign));
				}
				catch (Exception er)
				{
					result.Add(er);
				}
				// As in the own-stamp wizard, the result's error state decides whether the error
				// is attached to the perform-step control and shown.
				if (result.Error)
				{
					_detailsControl.ResError = result;
					Messenger.ShowError(result);
				}
			}
		}
	}
}
