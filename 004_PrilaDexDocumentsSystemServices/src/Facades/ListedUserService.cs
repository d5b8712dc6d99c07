/*
 * Serves the Users form: it maps list features to database columns, loads users filtered through
 * that mapping, and reads and writes per-user permission tables. GetUsers calls Initialize itself
 * to fill the feature-to-column dictionary before building filters, and once that setup has
 * succeeded later calls return at once. GetGrouppedPermissionTable builds a template of
 * category-grouped operations with nothing granted. GetPermissionForUser marks in that template
 * what the user may access. SetPermissionForUser compares an edited table with that state, keeps
 * the admin role in step with the users-management permission inside one transaction, and then
 * saves. Methods that return a result catch exceptions and add them to it instead of letting them
 * propagate.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Common.Subjects;
using Symfonia.Common.Defs;
using PrilaDex.DocumentsSystem.Services.ListedTypes.LorvomexAdministrationUser;
using PrilaDex.DocumentsSystem.Services.Resources;
using Symfonia.Common.Users;
using Symfonia.Common.Clasifications;
using PrilaDex;
using Symfonia.Common.Subjects.Company;
using Symfonia.Common.StructTree.Struct;
using PrilaDex.Tools;
using Symfonia.Common.DAL;
using System.Data.Common;
using Symfonia.Common.StructTree.StructDef;
using Symfonia.Common.Subjects.Contractors;
using System.Net.Http.Headers;

namespace PrilaDex.DocumentsSystem.Services.Facades
{
	/// <summary>
	/// Warstwa udostępniająca procedury do obsługi formularza Użytkownicy.
	/// </summary>
	public static class ListedUserService
	{
		#region Pola prywatne
		/// <summary>
		/// Listed element feature guid - kolumna tabeli danych na podstawie właściwości elementu listy.
		/// </summary>
		private static Dictionary<Guid, DataColumn> featuresDataColumns;

		/// <summary>
		/// Blokada wielowątkowa używana w procedurze inicjalizacji
		/// </summary>
		private static BoolLock initialized = new BoolLock(false);

		/// <summary>
		/// Blokada wyścigu
		/// </summary>
		private static bool initializing = false;
		#endregion

		#region Metody inicjalizacji
		/// <summary>
		/// Procedura inicjuje elementy fasady warstwy aplikacyjnej.
		/// </summary>
		public static IResult Initialize()
		{
			CResult result = new CResult("ListedUserService.Initialize");

			try
			{
				// Callers wait on the lock, and the flag check then lets only the first one do the
				// work; any later call gets back an empty result.
				lock (initialized)
				{
					// Jeżeli jesteśmy w trakcie inicjalizacji lub jest ona już wykonana, to wyjdź.
					if (initializing || (bool)initialized) return result;
					// initializing is reset in finally, so a throw while building the dictionary
					// does not leave it set. initialized is replaced only after the dictionary is
					// complete, so in that case it stays false and a later call can retry.
					try
					{
						initializing = true;
						// Inicjalizuj słownik kolumn z danymi w bazie danych.
						_InitializeFeaturesDataColumns();
						// Po poprawnym wykonaniu całej inicjalizacji, ustaw blokadę.
						initialized = new BoolLock(true);
					}
					finally
					{
						initializing = false;
					}
				}
			}
			catch (Exception error)
			{
				// An exception from the dictionary setup ends up here, and GetUsers sees it as an
				// error from Initialize and stops before querying.
				result.Add(error);
			}

			return result;
		}

		/// <summary>
		/// Procedura zwraca definicję elementu listy administratora systemu.
		/// </summary>
		/// <returns>Obiekt na podstawie interfejsu IListedDetailedElementType</returns>
		public static IListedDetailedElementType GetUserElementType()
		{
			// A new element type object is created on every call.
			return new LorvomexAdministrationUserElementType();
		}

		/// <summary>
		/// Prywatna procedura inicjalizacji słownika na podstawie struktury bazy danych.
		/// </summary>
		private static void _InitializeFeaturesDataColumns()
		{
			// The typed tables are created only so their column objects can be taken; no rows are
			// loaded into them.
			DSSubjects.UsersDataTable users = new DSSubjects.UsersDataTable();
			DSSubjects.PersonsDataTable persons = new DSSubjects.PersonsDataTable();

			// Four features are mapped: login from the users table, and first name, surname and
			// the PESEL feature from the persons table, the last one to DualStringIdent1Column.
			// Dictionary.Add throws on a repeated identifier, and Initialize turns that into an
			// error result.
			featuresDataColumns = new Dictionary<Guid, DataColumn>();
			featuresDataColumns.Add(LorvomexAdministrationUserLoginFeature.GetIdentifier(), users.LoginNameColumn);
			featuresDataColumns.Add(LorvomexAdministrationUserFirstNameFeature.GetIdentifier(), persons.FirstnameColumn);
			featuresDataColumns.Add(LorvomexAdministrationUserSurnameFeature.GetIdentifier(), persons.SurnameColumn);
			featuresDataColumns.Add(LorvomexAdministrationUserPESELFeature.GetIdentifier(), persons.DualStringIdent1Column);
		}
        #endregion

        #region Logika biznesowa

        

        /// <summary>
        /// Procedura dodaje podpis osobisty dla wskazanego użytkownika
        /// Aktualnie przekierowuje na wizard
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static IResult AddSignature(IIdentifier userId)
        {
            // standardowy raport z obszarem komunikatów
            CResult result = new CResult("ListedUserService.AddSignature");
            try
            {
                // wyszukujemy osobę 
                IPerson person;
                // The user id is first resolved to its person record, because the signature wizard
                // is given the person's Guid, not the user id.
                if (result.Add(FPersons.GetPersonByUserId(userId, out person)).Error) return result;
                // procedura dodania podpisu ze starego formularza - obsługa z wizardem wewnątrz:
                if (result.Add(SignWizardService.AddUserSignatureWizard(person.Id.GuidId)).Error) return result;
            }
            catch (Exception error)
            {
                result.Add(error);
            }
            return result;

        }

		/// <summary>
		/// Procedura pobiera listę użytkowników systemu
		/// </summary>
		/// <param name="returnData">lista obiektów definiujących użytkownika</param>
		/// <param name="filters">filtry</param>
		/// <returns>wynik operacji</returns>
		public static IResult GetUsers(
			out List<IPersonalizedUser> returnData,
			List<IListedDetailedElementFeatureGroupValue> filters)
		{
			CResult result = new CResult("ListedUserService.GetUsers");

			// returnData is set before anything can fail, so a failed initialization or an
			// exception before the load leaves an empty list rather than null.
			returnData = new List<IPersonalizedUser>();
			// Initialization fills featuresDataColumns, which the filter preparation below reads
			// to turn feature values into column conditions.
			if (result.Check(Initialize()).Error) return result;

			try
			{
				// A failed filter preparation is only recorded in the result and does not return;
				// the load below still runs with whatever condition came back.
				ICondition condition = null;
				// Jeżeli jakieś filtry istnieją, to przygotuj warunki.
				if (filters != null) result.Check(DALTools.PrepareFeaturesConditions(filters,
					featuresDataColumns, out condition, new DataTable[] { new DSSubjects.PersonsDataTable(),new DSSubjects.PersonUsersDataTable(), new DSSubjects.UsersDataTable() }));

				// conditionList stays null when no condition was built, so the user load gets null
				// rather than an empty list.
				List<ICondition> conditionList = null;
				// Jeżeli zdefiniowano jakikolwiek warunek, to dodaj go do listy warunków.
				if (condition != null)
				{
					conditionList = new List<ICondition>();
					conditionList.Add(condition);
				}

				// Pobierz użytkowników, przekazując warunki.
				if (result.Check(PersonalizedUserService.GetUsers(out returnData, conditionList)).Error) return result;
			}
			catch (Exception error)
			{
				result.Add(error);
			}

			return result;
		}
		#endregion

		#region Prawa
		/// <summary>
		/// Procedura odpowiedzialna za pobranie z bazy listy uprawnień aplikacji pogrupowanych kategoriami.
		/// </summary>
		/// <param name="table">Tabela z uprawnieniami.</param>
		/// <returns>Wynik działania.</returns>
		public static IResult GetGrouppedPermissionTable(out DSDefPermissions.DefPermissionsDataTable table)
		{
			CResult result = new CResult("ListedUserService.GetGrouppedPermissionTable");

			// table is null only until the try block starts. If a later step throws, the caller
			// receives the partly filled table together with the error.
			table = null;
			try
			{
				table = new DSDefPermissions.DefPermissionsDataTable();

				IOperation op;
				List<IOperation> ops = new List<IOperation>();
				IElementKind elemKind = null;
				// katOp maps each category caption, which becomes ElementKindName in every row of
				// that category, to the shortcuts of the operations listed under it.
				Dictionary<string, IEnumerable<string>> katOp = new Dictionary<string, IEnumerable<string>>();
				// shOp is a scratch list reused for several categories. Each category therefore
				// stores a copy made with new List<string>(shOp) before shOp is cleared; storing
				// shOp itself would leave every category with the contents of the last one.
				List<string> shOp = new List<string>();

				shOp.AddRange(new[] { CorePermissions.UsersManagement,
				PermissionData.RDF_Permission_PoohUsing,
				CorePermissions.ParametersManagement,
				CorePermissions.BackupRestore});
				// The settings category gets the company data change operation by its Guid, after
				// the four fixed permission shortcuts above.
				SCTUtility.Verify(FEKOperations.GetOperation(new CIdentifier(FCompany.DataChangeOperationGuid), out op));
				shOp.Add(op.Shortcut);
				katOp.Add("Ustawienia", new List<string>(shOp));

				// The certificates category is stored as its own array and does not use the shared
				// scratch list.
				katOp.Add("Prawa do certyfikatów", new[]
				{
				PermissionData.EDF_Permission_SignsManagement,
				PermissionData.EDF_Permission_ForeignSignAccess,
				PermissionData.EDF_Permission_ContractorStampsManagement,
				PermissionData.EDF_Permission_StampsManagement
			});

				// The contractors category has three fixed permissions and six contractor
				// operations, each looked up by its Guid to get its shortcut.
				shOp.Clear();
				shOp.Add(PermissionData.RDF_Permission_RemoveContractorAlignment);
				shOp.Add(PermissionData.EDF_Permission_AgreementsConfirmationAndDecline);
				shOp.Add(PermissionData.EDF_Permission_AgreementsManagement);

				SCTUtility.Verify(FEKOperations.GetOperation(new CIdentifier(FContractors.OperationsGuids.EditIdentify), out op));
				shOp.Add(op.Shortcut);
				SCTUtility.Verify(FEKOperations.GetOperation(new CIdentifier(FContractors.OperationsGuids.Edit), out op));
				shOp.Add(op.Shortcut);
				SCTUtility.Verify(FEKOperations.GetOperation(new CIdentifier(FContractors.OperationsGuids.Remove), out op));
				shOp.Add(op.Shortcut);
				SCTUtility.Verify(FEKOperations.GetOperation(new CIdentifier(FContractors.OperationsGuids.Access), out op));
				shOp.Add(op.Shortcut);
				SCTUtility.Verify(FEKOperations.GetOperation(new CIdentifier(FContractors.OperationsGuids.View), out op));
				shOp.Add(op.Shortcut);
				SCTUtility.Verify(FEKOperations.GetOperation(new CIdentifier(FContractors.OperationsGuids.Activity), out op));
				shOp.Add(op.Shortcut);
				// Person anonymization is listed only when the configured product line is
				// ERPAndHR.
				if (FConfig.ConfigurationProductLine == EConfigurationProductLine.ERPAndHR)
				{
					SCTUtility.Verify(FEKOperations.GetOperation(new CIdentifier(FPersons.OperationsGuids.Anonymization), out op));
					shOp.Add(op.Shortcut);
				}

				katOp.Add("Kontrahenci", new List<string>(shOp));

				shOp.Clear();
				shOp.Add(PermissionData.RDF_Permission_DocumentsSend);
				shOp.Add(PermissionData.RDF_Permission_DocumentsSendToOuterDocumentsRepository);
				shOp.Add(PermissionData.EDF_Permission_ElectronicInvoiceFiscalControlSend);
				shOp.Add(PermissionData.RDF_Permission_UnknownDocumentsConversion);
				shOp.Add(PermissionData.RDF_Permission_DocumentAcceptation);
				shOp.Add(PermissionData.RDF_Permission_DocumentsEdit);
				shOp.Add(PermissionData.RDF_Permission_DocumentsImport);
				shOp.Add(PermissionData.RDF_Permission_DocumentsDelete);

				shOp.Add(PermissionData.EDF_Permission_ElectronicInvoice);
				shOp.Add(PermissionData.EDF_Permission_SentElectronicInvoiceEdit);
				shOp.Add(PermissionData.EDF_Permission_SignedElectronicInvoiceEdit);
				shOp.Add(PermissionData.EDF_Permission_ElectronicInvoiceSign);
				shOp.Add(PermissionData.EDF_Permission_AgreementsSign);
				shOp.Add(PermissionData.EDF_Permission_SignedElectronicInvoiceDelete);
				shOp.Add(PermissionData.EDF_Permission_SentElectronicInvoiceDelete);
				shOp.Add(PermissionData.EDF_Permission_ElectronicInvoiceSignVerification);
				shOp.Add(PermissionData.EDF_Permission_AgreementsSend);
				shOp.Add(PermissionData.EDF_Permission_ElectronicInvoiceStatusChangeInPresumedMode);

				katOp.Add("e-Faktury", new List<string>(shOp));
        // The e-transfers category takes the operations of whichever module is licensed for the
        // sales invoice functionality. It is left out when no module is found or the module has no
        // operations.
        ILicenceableModule module = ApplicationLineResourcesManager.GetLicenceableModuleByFunctionality(ApplicationFuncionality.SalesInvoice);
				if (module != null)
				{
					shOp.Clear();
					foreach (IOperation op1 in module.Operations)
					{
						shOp.Add(op1.Shortcut);
					}
					if (shOp.Count > 0) katOp.Add("e-Przelewy", new List<string>(shOp));
				}

				// i numbers rows 0, 1, 2 and so on across all categories, so every row in the
				// table gets a distinct Id.
				int i = 0;
				// Dla każdego klucza z kategorią operacji pobierz operacje.
				foreach (KeyValuePair<string, IEnumerable<string>> kvp in katOp)
				{
					// Operations are fetched per category by their shortcuts. elemKind is kept
					// between iterations and fetched again only when the element kind id changes.
					// For example, six operations of one kind followed by one of another cost two
					// element-kind lookups.
					SCTUtility.Verify(FEKOperations.GetOperation(kvp.Value, out ops));
					foreach (COperation operation in ops)
					{
						// Jeżeli obecna kategoria i poprzednia nie pasują do siebie, to pobierz wtedy nową kategorię.
						if (elemKind == null || elemKind.Id.IntId != operation.ElementKindId.IntId)
							SCTUtility.Verify(FElementKind.GetElementKind(operation.ElementKindId, out elemKind));

						// Utwórz nowy wiersz dla tabeli i dodaj wszystkie niezbędne informacje.
						DSDefPermissions.DefPermissionsRow rowNewDefPermissionsRow = table.NewDefPermissionsRow();
						// Rows form a template: UserId -1, a placeholder name and
						// PermissionGranted 0. GetPermissionForUser later fills in the real user
						// and the grants.
						rowNewDefPermissionsRow.UserId = -1;
						rowNewDefPermissionsRow.UserName = "New User";
						rowNewDefPermissionsRow.OperationDesc = operation.Description;
						rowNewDefPermissionsRow.OperationName = operation.Name;
						rowNewDefPermissionsRow.OperationId = operation.Id.IntId;
						rowNewDefPermissionsRow.ElementKindId = operation.ElementKindId.IntId;
						rowNewDefPermissionsRow.ElementKindGuid = operation.ElementKindId.GuidId;
						// ElementKindName holds the category caption from katOp, not the name of
						// the element kind.
						rowNewDefPermissionsRow.ElementKindName = kvp.Key;
						rowNewDefPermissionsRow.PermissionGranted = 0;
						rowNewDefPermissionsRow.Guid = Guid.NewGuid();
						rowNewDefPermissionsRow.Id = i++;
						// SetId comes from the cached element kind, which the check above has just
						// matched to this operation's ElementKindId.
						rowNewDefPermissionsRow.SetId = elemKind.SetDefinitionId.IntId;

						// Dodaj nowy wiersz do tabeli.
						table.AddDefPermissionsRow(rowNewDefPermissionsRow);
					}

				}

				// Finalizuj wprowadzone zmiany we wszystkich wierszach, aby je ozanaczyć jako niezmienione.
				table.AcceptChanges();
			}
			catch (Exception error)
			{
				result.Add(error);
			}

			return result;
		}

		/// <summary>
		/// Pobranie uprawnień dla danego użytkownika.
		/// </summary>
		/// <param name="userId">Identyfikator użytkownika.</param>
		/// <param name="table">Tabela z uprawnieniami.</param>
		/// <returns>Wynik działania.</returns>
		public static IResult GetPermissionForUser(IIdentifier userId, out DSDefPermissions.DefPermissionsDataTable table)
		{
			CResult result = new CResult("ListedUserService.GetPermissionForUser");
			table = null;
			try
			{
				List<IIdentifier> groups = new List<IIdentifier>();
				groups.Add(userId);

				List<IIdentifier> operationsProactive = new List<IIdentifier>();
				List<int> operationsReactive = new List<int>();

				// The result starts from the template table, so it always lists every grouped
				// operation, whether or not the user has it.
				result.CheckAndVerify(GetGrouppedPermissionTable(out table));

				// Pobierz identyfikatory operacji z tabeli uprawnień.
				List<IIdentifier> operationsProactiveFromDatabase = new List<IIdentifier>();
				foreach (DSDefPermissions.DefPermissionsRow item in table.Rows)
				{
					// Only the integer operation id is compared in the access check below, so the
					// identifiers carry an empty Guid.
					operationsProactiveFromDatabase.Add(new CIdentifier(item.OperationId, System.Guid.Empty));
				}

				// Pobierz permisje dla użytkownika.
				IEnumerable<IIdentifier> acl;
				bool addAll;
				// acl receives the identifiers of operations, among those asked about, that the
				// user may access; an empty group array is passed.
				SCTUtility.Verify(FPermissions.VerifyAccess(userId, new IIdentifier[] { }, operationsProactiveFromDatabase, out addAll, out acl));

				// Each row is compared with every acl entry; a match sets PermissionGranted to 1,
				// and rows without a match keep 0. The AcceptChanges after the loop makes these
				// grants the baseline, which lets SetPermissionForUser use GetChanges to find only
				// its own edits.
				foreach (DSDefPermissions.DefPermissionsRow row in table)
				{
					foreach (IIdentifier id in acl)
					{
						if (id.IntId == row.OperationId)
						{
							row.PermissionGranted = 1;
						}
					}

					// UserId is set on every row, granted or not, replacing the template's -1.
					row.UserId = userId.IntId;
				}

				// Finalizuj wprowadzone zmiany we wszystkich wierszach, aby je ozanaczyć jako niezmienione.
				table.AcceptChanges();
			}
			catch (Exception error)
			{
				result.Add(error);
			}

			return result;
		}

		/// <summary>
		/// Ustawienie uprawnień na podstawie tabeli.
		/// </summary>
		/// <param name="userId">Identyfikator użytkownika.</param>
		/// <param name="newPermissionTable">Tabela z uprawnieniami.</param>
		/// <returns>Wynik działania.</returns>
		public static IResult SetPermissionForUser(IIdentifier userId, DSDefPermissions.DefPermissionsDataTable newPermissionTable)
		{
			CResult result = new CResult("ListedUserService.SetPermissionForUser");
			try
			{
				// Only a caller with the admin role gets past this point; otherwise the method
				// returns before any transaction is opened.
				if (result.Check(FRoles.HasAdminRole()).Error) return result;
				// Role changes and the permission save share one TransScope. Complete is called
				// only at the very end, so every early return disposes the scope without
				// completing it.
				using (TransScope ts = new TransScope())
				{
					IOperation o = null;
					// The users-management operation is looked up so its id can be recognised
					// among the changed rows below.
					if (result.Check(FEKOperations.GetOperation(CorePermissions.UsersManagement, out o)).Error) return result;
					DSDefPermissions.DefPermissionsDataTable table;
					// The current state is reloaded from the database. newPermissionTable only
					// supplies the desired grants.
					if (result.Check(GetPermissionForUser(userId, out table)).Error) return result;

					Dictionary<int, DSDefPermissions.DefPermissionsRow> tableDictionary = new Dictionary<int, DSDefPermissions.DefPermissionsRow>();
					foreach (DSDefPermissions.DefPermissionsRow row in table)
					{
						// Keyed by OperationId. A repeated id would make Add throw, and the catch
						// would turn that into an error result.
						tableDictionary.Add(row.OperationId, row);
					}

					foreach (DSDefPermissions.DefPermissionsRow newRow in newPermissionTable)
					{
						// Rows of the new table whose operation is not in the current table are
						// ignored. Only grants that differ are copied, so unchanged rows never
						// appear in GetChanges.
						if (tableDictionary.ContainsKey(newRow.OperationId))
						{
							if (newRow.PermissionGranted != tableDictionary[newRow.OperationId].PermissionGranted)
							{
								tableDictionary[newRow.OperationId].PermissionGranted = newRow.PermissionGranted;

								//jeżeli to prawo do zarządzania użytkownikami
								if (newRow.OperationId == o.Id.IntId)
								{
									// Granting users management also adds the user to the admin
									// role AUID if they are not in it yet.
									if (newRow.PermissionGranted == 1)
									{
										bool userInRole;
										if (result.Check(FRoles.UserInRole(FRoles.AUID, userId, out userInRole)).Error) return result;
										if (!userInRole)
										{
											if (result.Check(FRoles.AddUserToAdminRole(userId)).Error) return result;
										}
									}
									else
									{
										// Revoking users management removes the user from the
										// admin role. It is refused for the logged-in user and for
										// the last user in that role; both cases return an error
										// before anything is saved.
										bool userInRole;
										if (result.Check(FRoles.UserInRole(FRoles.AUID, userId, out userInRole)).Error) return result;
										if (userInRole)
										{
											if (userId.Equals(CurrentLoginData.UserId))
											{
												result.Add(new Exception("Nie można odebrać sobie uprawnienia do zarządzania użytkownikami."));
												return result;
											}

											bool lastAdmin;
											if (result.Add(FRoles.IsLastUserAdminRole(out lastAdmin)).Error) return result;
											if (lastAdmin)
											{
												IUser curUser;
												// The login name is only used in the message. If the
												// user cannot be read, the text says "edytowany"
												// instead.
												result.Check(FUsers.GetUser(userId, out curUser));
												result.Add(new Exception(
													string.Format(
														"Użytkownik '{0}' jest ostatnim użytkownikiem posiadającym uprawnienie do zarządzania użytkownikami,\r\ndlatego nie można odebrać mu tego uprawnienia.",
														curUser == null ? "edytowany" : curUser.LoginName)));
												return result;
											}

											if (result.Check(FRoles.RemoveUserFromRole(FRoles.AUID, userId, new IIdentifier[] { })).Error) return result;
										}
									}

								}
							}
						}
					}

					// Zapisz zmiany.
					if (table.GetChanges() != null)
					{
						// This runs only when at least one grant differed. The whole reloaded
						// table is passed, not only the changed rows.
						if (result.Check(FPermissions.SetDefinedPermissions(table)).Error) return result;
					}
					// The scope is completed only after the role changes and the save have both
					// succeeded, including when there was nothing to save.
					ts.Complete();
				}
			}
			catch (Exception error)
			{
				result.Add(error);
			}

			return result;
		}

		/// <summary>
		/// Ustawienie pierwszego użytkownika w systemie. Przypisuje mu uprawnienia do danych firmy i zarządzania użytkownikami.
		/// </summary>
		/// <param name="userId">Identyfikator użytkownika.</param>
		/// <returns>Wynik działania.</returns>
		public static IResult SetFirstUserPermissions(IIdentifier userId)
		{
			CResult result = new CResult("ListedUserService.SetFirstUserPermissions");
			try
			{
				bool userInRole;
				// The user must already be in the admin role; otherwise an error is returned and
				// nothing is granted.
				if (result.Check(FRoles.UserInRole(FRoles.AUID, userId, out userInRole)).Error) return result;
				if (!userInRole)
				{
					result.Add(new Exception("Użytkownik nie jest pierwszym użytkownikiem firmy."));
					return result;
				}

				IOperation opUsersManagement = null;
				if (result.Check(FEKOperations.GetOperation(CorePermissions.UsersManagement, out opUsersManagement)).Error) return result;
				IOperation opCompanyData = null;
				if (result.Check(FEKOperations.GetOperation(new CIdentifier(FCompany.DataChangeOperationGuid), out opCompanyData)).Error) return result;
				// Exactly two operations, users management and company data change, are granted in
				// a single GrantAccess call.
				List<IOperation> oListOps = new List<IOperation>();
				oListOps.Add(opUsersManagement);
				oListOps.Add(opCompanyData);
				if (result.Check(FOPermissions.GrantAccess(userId, oListOps, true)).Error) return result;
			}
			catch (Exception error)
			{
				result.Add(error);
			}

			return result;
		}
		#endregion
	}
}
