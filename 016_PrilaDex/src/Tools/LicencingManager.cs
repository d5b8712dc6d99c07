/*
 * Keeps a static registry of licensable modules, grouped by licensing scope and then by module ID,
 * and drives their life cycle against the licensing services: defining and removing their security
 * operations, registering and unregistering their licences, and answering status queries. Every
 * status lookup goes through the two _Check overloads. One resolves the current LicenceEventType
 * from the online or offline licensing service; the other caches it in _licencesStatus and lets
 * LicencingStatusChanged decide whether to warn the user or log off the firm. Initialize must run
 * before the dictionaries exist, so most public methods call it first; it also subscribes to
 * offline licence-change events, which DeInitialize detaches. The nested _LicenceableInformaction
 * class turns a module plus its offline or online licence into the descriptive text shown for
 * licences, while the version helpers derive licence and display strings from version numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Symfonia.Common.Defs;
using Symfonia.Common.Licencing;
using Symfonia.Common.Users;
using Symfonia.Common.DAL;
using Symfonia.Common.Application;
using Symfonia.Common.Subjects.Readers;
using Symfonia.Common.Subjects;
using Symfonia.Common.Subjects.Services;

namespace PrilaDex.Tools
{
	/// <summary>
	/// Odpowiada za zarządzanie licencjami
	/// </summary>
	public static class LicencingManager
	{
		#region Fields
		/// <summary>
		/// Czy obiekt jest w trakcie inicjalizacji
		/// </summary>
		static private bool _initializing = false;

		/// <summary>
		/// informacje o zainstalowanych modułach
		/// </summary>
		static private Dictionary<string, Dictionary<string, List<ILicenceableModule>>> _modules;

		/// <summary>
		/// Blokada dostępu do statusów licencji
		/// </summary>
		static private BoolLock _lock;

		/// <summary>
		/// Ostatnio ustalone statusy licencji
		/// </summary>
		static private Dictionary<string, LicenceEventType> _licencesStatus;
		#endregion

		#region Properties
		#region Private

		/// <summary>
		/// Czy obiekt jest zainicjalizowany
		/// </summary>
		static private BoolLock _initialized = new BoolLock(false);

		#endregion
		#endregion

		#region Constructors
		#endregion

		#region Events
		/// <summary>
		/// Zdarzenie pojawiające się w momencie zmiany statusu licencji jednego z modułów
		/// </summary>
		static public event NotifyEventHandler LicencingChanged;
		#endregion

		#region Methods

		#region Public

		#region static

		/// <summary>
		/// Metoda inicjalizujący obiekt
		/// </summary>
		static public IResult Initialize()
		{
			// Public methods here build a CResult named after themselves and collect caught
			// exceptions in it instead of letting them escape; callers read the error state from
			// the returned result.
			CResult res = new CResult("LicencingManager.Initialize");
			try
			{
				// The initialized flag object doubles as the monitor, so concurrent first calls
				// are serialized; _initializing stops a call made on the same thread during setup
				// (Monitor locks are re-entrant) from running setup a second time.
				lock (_initialized)
				{
					// Repeated calls return at once with an empty result; _initialized is read
					// here as its boolean state.
					if ((_initializing) || (_initialized)) { return res; }
					try
					{
						_initializing = true;
						// Setup replaces all three collections, so modules added before a
						// DeInitialize followed by Initialize are dropped and must be added again.
						_modules = new Dictionary<string, Dictionary<string, List<ILicenceableModule>>>();
						_lock = new BoolLock(false);
						_licencesStatus = new Dictionary<string, LicenceEventType>();
#pragma warning disable CS0618 // Type or member is obsolete
						// Offline licensing only: change notifications come from FLicencing. In
						// online mode no handler is attached and statuses are read on demand
						// instead.
						if (!FTemporaryOnlineLicencing.Settings.Online)
						{
							FLicencing.LicenceChanged += FLicencing_LicenceChanged;
						}
#pragma warning restore CS0618 // Type or member is obsolete
						// The flag is set only after subscription succeeded; if anything above
						// throws, it stays false and the next call retries, while the finally
						// clears _initializing either way.
						_initialized.State = true;
					}
					finally
					{
						_initializing = false;
					}
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}

		/// <summary>
		/// Metoda deinicjalizująca obiekt
		/// </summary>
		static public IResult DeInitialize()
		{
			CResult res = new CResult("LicencingManager.DeInitialize");
			try
			{
				if (_initialized == null) { return res; }
				lock (_initialized)
				{
					try
					{
						// Mirrors Initialize: the handler is detached under the same online
						// condition it was attached under.
						if (!FTemporaryOnlineLicencing.Settings.Online)
						{
							FLicencing.LicenceChanged -= FLicencing_LicenceChanged;
						}
						// Cached statuses are discarded but _modules is kept; a later Initialize
						// replaces it anyway.
						_licencesStatus = new Dictionary<string, LicenceEventType>();
					}
					finally
					{
						// Cleared in finally so the manager counts as uninitialized even when
						// detaching the handler throws.
						_initialized.State = false;
					}
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}

		/// <summary>
		/// Zwraca licencyjną naklejaną na nazwę wersji programu na podsatwie <see cref="Version"/>.
		/// </summary>
		/// <param name="version"></param>
		/// <returns></returns>
		static public string GetVersionLicencingPart(Version version)
		{
			// Two-digit major followed by the tens digit of the minor; the units digit of the
			// minor is dropped. Example: Major 5, Minor 31 gives "05" + "3" = "053".
			return version.Major.ToString("00") + ((version.Minor - (version.Minor % 10)) / 10).ToString("0");
		}

		/// <summary>
		/// Zwraca licencyjną naklejaną na nazwę wersji programu na podstawie <see cref="FileVersionInfo"/>.
		/// </summary>
		/// <param name="version"></param>
		/// <returns></returns>
		static public string GetFileLicencingPart(System.Diagnostics.FileVersionInfo version)
		{
			// Only the major and minor file parts matter for the licence part; the build and
			// private parts are ignored.
			return GetVersionLicencingPart(new Version(version.FileMajorPart, version.FileMinorPart));
		}

		/// <summary>
		/// Zwraca licencyjną naklejaną na nazwę wersji produktu na podstawie <see cref="FileVersionInfo"/>.
		/// </summary>
		/// <param name="version"></param>
		/// <returns></returns>
		static public string GetProductLicencingPart(System.Diagnostics.FileVersionInfo version)
		{
			// Same as the file variant but built from the product version fields, which can differ
			// from the file version.
			return GetVersionLicencingPart(new Version(version.ProductMajorPart, version.ProductMinorPart));
		}

		//UKR24_R12798
		public static string GetVersionName(Version version, bool includeRelease)
		{
			// Np. 13 (rok) 3 (istotne zmiany i nowe funkcjonalności) b (funkcjonalności znanych modułów) r35108 (zmiany kosmetyczne i poprawki)
			string version_name = "20" + version.Major.ToString("00");
			// The minor number packs two digits: tens for significant changes and units for
			// smaller functional changes. A zero minor adds no suffix at all.
			if (version.Minor > 0)
			{
				// Example: Minor 31 gives poprawk 1 and istotn 3, producing ".3a"; Minor 30 gives
				// ".3" and Minor 4 gives ".d".
				int poprawk = version.Minor % 10;
				int istotn = (version.Minor - poprawk) / 10;
				version_name += ".";
				if (istotn > 0)
				{
					version_name += istotn.ToString();
				}
				if (poprawk > 0)
				{
					// Adding 96 maps units 1 to 9 onto the lowercase letters a to i.
					version_name += ((char)(poprawk + 96)).ToString();
				}
			}
			// The revision is appended only when requested and positive; for example, Revision 120
			// adds " r120".
			if (version.Revision > 0 & includeRelease)
			{
				version_name += " r" + version.Revision.ToString("0");
			}
			return version_name;
		}

		/// <summary>
		/// Zwraca nazwę wersji programu na podstawie <see cref="FileVersionInfo"/>.
		/// </summary>
		/// <param name="version"></param>
		/// <param name="includeRelease"></param>
		/// <returns></returns>
		public static string GetFileVersionName(System.Diagnostics.FileVersionInfo version, bool includeRelease)
		{
			// The file version passes all four parts, so its private part becomes the revision
			// shown after " r".
			return GetVersionName(new Version(version.FileMajorPart, version.FileMinorPart, version.FileBuildPart, version.FilePrivatePart), includeRelease);
		}

		/// <summary>
		/// Zwraca nazwę wersji produktu na podstawie <see cref="FileVersionInfo"/>.
		/// </summary>
		/// <param name="version"></param>
		/// <param name="includeRelease"></param>
		/// <returns></returns>
		public static string GetProductVersionName(System.Diagnostics.FileVersionInfo version, bool includeRelease)
		{
			// Product counterpart of GetFileVersionName; the product private part likewise becomes
			// the revision.
			return GetVersionName(new Version(version.ProductMajorPart, version.ProductMinorPart, version.ProductBuildPart, version.ProductPrivatePart), includeRelease);
		}

		/// <summary>
		/// Dodaje moduł do listy modułów wymagających instalacji
		/// </summary>
		/// <param name="licencingScopeName">Identyfikator scopa licencyjnego</param>
		/// <param name="module">Obiekt typu implementującego <see cref="ILicenceableModule"/></param>
		static public void AddModule(string licencingScopeName, ILicenceableModule module)
		{
			// Initialize is called first because _modules exists only after it has run; its result
			// is passed to SCTUtility.Verify.
			SCTUtility.Verify(Initialize());
			// Registry shape: scope name, then module licensing ID, then the modules sharing that
			// ID. Missing levels are created on demand.
			if (!_modules.ContainsKey(licencingScopeName))
			{
				_modules.Add(licencingScopeName, new Dictionary<string, List<ILicenceableModule>>());
			}
			if (!_modules[licencingScopeName].ContainsKey(module.LicensingInfo.ID))
			{
				_modules[licencingScopeName].Add(module.LicensingInfo.ID, new List<ILicenceableModule>());
			}
			// A module already present in the list, as judged by Contains, is not added again, so
			// repeated adds are no-ops.
			if (!_modules[licencingScopeName][module.LicensingInfo.ID].Contains(module))
			{
				_modules[licencingScopeName][module.LicensingInfo.ID].Add(module);
			}
		}

		/// <summary>
		/// Usuwa listę modułów o zadanej nazwie scopa licencyjnego
		/// </summary>
		/// <param name="licencingScopeName">Identyfikator scopa licencyjnego</param>
		static public void RemoveModulesByScope(string licencingScopeName)
		{
			// Unknown scope names are ignored. Only the registry entry is removed; operations or
			// licences already set up for the scope are not touched here.
			if (_modules.ContainsKey(licencingScopeName))
			{
				_modules.Remove(licencingScopeName);
			}
		}

		/// <summary>
		/// Metoda instaluje zdefiniowane uprawnienia i prawa jakie wymagane są do uzyskania dostępu do modułów
		/// </summary>
		static public IResult InstallModules()
		{
			CResult res = new CResult("LicencingManager.InstallModules");
			try
			{
				// Stops at the first scope whose installation reports an error; later scopes are
				// not installed and the error stays in res.
				if (res.Check(Initialize()).Error) { return res; }
				foreach (var scopeName in _modules.Keys)
				{
					if (res.Check(InstallModulesByScope(scopeName)).Error) { return res; }
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}

		/// <summary>
		/// Metoda instaluje zdefiniowane uprawnienia i prawa jakie wymagane są do uzyskania dostępu do modułów danego scopa licencyjnego
		/// </summary>
		/// <param name="licencingScopeName">Identyfikator scopa licencyjnego</param>
		static public IResult InstallModulesByScope(string licencingScopeName)
		{
			CResult res = new CResult("LicencingManager.InstallModules");
			try
			{
				if (res.Check(Initialize()).Error) { return res; }
				if (_modules.ContainsKey(licencingScopeName))
				{
					// Each module of the scope has its operations defined through SecurityManager
					// under the scope name; the first failure aborts the rest of the scope.
					foreach (KeyValuePair<string, List<ILicenceableModule>> module in _modules[licencingScopeName])
					{
						foreach (ILicenceableModule m in module.Value)
						{
							if (res.Check(SecurityManager.DefineOperations(licencingScopeName, m)).Error) { return res; }
						}
					}
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}

		/// <summary>
		/// Metoda odinstalowuje zdefiniowane uprawnienia i prawa jakie wymagane są do uzyskania dostępu do modułów danego scopa licencyjnego
		/// </summary>
		/// <param name="licencingScopeName">Identyfikator scopa licencyjnego</param>
		static public IResult UninstallModulesByScope(string licencingScopeName)
		{
			CResult res = new CResult("LicencingManager.UninstallModules");
			try
			{
				// Unlike installation, results here pass through AddAndVerify rather than Check
				// with an early return.
				res.AddAndVerify(Initialize());
				if (_modules.ContainsKey(licencingScopeName))
				{
					foreach (KeyValuePair<string, List<ILicenceableModule>> module in _modules[licencingScopeName])
					{
						foreach (ILicenceableModule m in module.Value)
						{
							// Removes operations per module instance, the reverse of
							// InstallModulesByScope.
							res.AddAndVerify(SecurityManager.UndefineOperations(licencingScopeName, m));
						}
					}
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}
		//UKR24_R12798^

		/// <summary>
		/// Metoda rejestruje licencje do zarejestrowania modułów
		/// </summary>
		/// <param name="verification">Typ weryfikacjii użytkownika</param>
		static public IResult RegisterLicences(UserVerificationType verification)
		{
			CResult res = new CResult("LicencingManager.RegisterLicences");
			try
			{
				// Scopes are processed in dictionary order, and the loop stops at the first scope
				// that reports an error.
				if (res.Check(Initialize()).Error) { return res; }
				foreach (var scope in _modules)
				{
					if (res.Check(RegisterLicencesByScope(scope.Key, verification)).Error) { return res; }
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}

		/// <summary>
		/// Metoda rejestruje licencje do zarejestrowania modułów o danym identyfikatorze scopa licencyjnego
		/// </summary>
		/// <param name="licencingScopeName">Identyfikator scopa licencyjnego</param>
		/// <param name="verification">Typ weryfikacjii użytkownika</param>
		static public IResult RegisterLicencesByScope(string licencingScopeName, UserVerificationType verification)
		{
			CResult res = new CResult("LicencingManager.RegisterLicencesByScope");
			try
			{
				if (res.Check(Initialize()).Error) { return res; }
				// A scope without registered modules yields an empty, successful result.
				if (_modules.ContainsKey(licencingScopeName))
				{
					#region Moduły udostępniające komponenty

#pragma warning disable CS0618 // Type or member is obsolete
					//Lista identyfikatorów modułów używanych (współdzielonych) przez inne moduły
					Dictionary<string, List<string>> registrable = new Dictionary<string, List<string>>();
					// First pass: for every licensing ID named as a key in any module's
					// OperationsEnablingLicences, collect the distinct values pointing to it.
					// Example: modules A and B both listing the pair ("X", "v") leave
					// registrable["X"] holding just "v".
					foreach (KeyValuePair<string, List<ILicenceableModule>> module in _modules[licencingScopeName])
					{
						foreach (ILicenceableModule m in module.Value)
						{
							if (m.OperationsEnablingLicences != null)
							{
								foreach (KeyValuePair<string, string> dependence in m.OperationsEnablingLicences)
								{
									if (!registrable.ContainsKey(dependence.Key)) { registrable.Add(dependence.Key, new List<string>()); }
									if (!registrable[dependence.Key].Contains(dependence.Value)) { registrable[dependence.Key].Add(dependence.Value); }
								}
							}
						}
					}
					#endregion

					#region Rejestracja
					// Tracks the licence codes already registered in this call, so modules sharing
					// a licence code are registered only once.
					List<string> licences = new List<string>();
					foreach (KeyValuePair<string, List<ILicenceableModule>> module in _modules[licencingScopeName])
					{
						foreach (ILicenceableModule m in module.Value)
						{
							// Second pass: a module is handled when it needs a licence, needs a
							// right, or is depended on by other modules according to the first
							// pass.
							if ((m.RequireLicenceToRun) || (m.RequireRightToRun) || (registrable.ContainsKey(m.LicensingInfo.ID)))
							{
								// Online mode registers nothing locally; it only resolves and
								// caches the current status.
								if (FTemporaryOnlineLicencing.Settings.Online)
								{
									if (res.Check(_Check(m.LicensingInfo.Licence, true)).Error) { return res; }
								}
								else
								{
									if (!licences.Contains(m.LicensingInfo.Licence))
									{
										// Every registered module needs a right operation because
										// its Id goes into each registration below; without one,
										// the exception ends the whole scope and is recorded in
										// res.
										if (m.ModuleRightOperation == null) { throw new Exception(string.Format("Brak zdefiniowanego wymaganego prawa do użycia modułu '{0}'", m.LicensingInfo.Name)); }
										CLicenceRegistration registration = null;
										// Three registration kinds, in priority order.
										// Licence-required modules get the _LicencesProblem
										// callback, the caller's verification type and a flag that
										// is false only when the client id is "ADM". Modules only
										// shared with others register with permission checks
										// without logging and a copy of their dependent values.
										// All others register with just the licence code and right
										// id.
										if (m.RequireLicenceToRun) { registration = new CLicenceRegistration(m.LicensingInfo.Licence, m.ModuleRightOperation.Id, new LicenceEventDelegate(_LicencesProblem), verification, FEnvironment.Commons.ClientId != "ADM"); }
										else if (registrable.ContainsKey(m.LicensingInfo.ID)) { registration = new CLicenceRegistration(m.LicensingInfo.Licence, m.ModuleRightOperation.Id, null, UserVerificationType.CheckUsersPermissionsWithoutLogRegisterRequest, false, new List<string>(registrable[m.LicensingInfo.ID])); }
										else { registration = new CLicenceRegistration(m.LicensingInfo.Licence, m.ModuleRightOperation.Id); }
										if (registration != null)
										{
											licences.Add(m.LicensingInfo.Licence);
											if (res.Check(FLicencing.RegisterLicence(registration)).Error) { return res; }
											if (m.RequireLicenceToRun)
											{
												// Licence-required modules also register
												// ComponentsDescriber as their decorator, keyed by
												// module ID.
												if (res.Check(FLicencing.RegisterLicenceDecorator(m.LicensingInfo.ID, new FLicencing.LicenceDecoratorDelegate(PrilaDex.Tools.LicencingManager.ComponentsDescriber))).Error) { return res; }
											}
										}
									}
									// Runs for every qualifying module, including ones whose
									// licence code was registered earlier in the loop; it resolves
									// the status by module registration and caches it through
									// _Check.
									if (res.Check(_Check(m.LicensingInfo.Licence, true)).Error) { return res; }
								}
							}
						}
					}
#pragma warning restore CS0618 // Type or member is obsolete
					#endregion
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}

		/// <summary>
		/// Metoda wyrejestrowuje licencje modułów powodując zmianę ich statusu na nieustalony
		/// </summary>
		static public IResult UnregisterLicences()
		{
			CResult res = new CResult("LicencingManager.UnregisterLicences");
			try
			{
				// Each scope is unregistered in turn; the first failing scope stops the loop.
				if (res.Check(Initialize()).Error) { return res; }
				foreach (var scope in _modules)
				{
					if (res.Check(UnregisterLicencesByScope(scope.Key)).Error) { return res; }
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}

		/// <summary>
		/// Metoda wyrejestrowuje licencje modułów o danym identyfikatorze scopa licencyjnego powodując zmianę ich statusu na nieustalony
		/// </summary>
		/// <param name="licencingScopeName">Identyfikator scopa licencyjnego</param>
		static public IResult UnregisterLicencesByScope(string licencingScopeName)
		{
			CResult res = new CResult("LicencingManager.UnregisterLicences");
			try
			{
				if (res.Check(Initialize()).Error) { return res; }
				if (_modules.ContainsKey(licencingScopeName))
				{
					// Each licence code is unregistered once, even when several modules share it.
					List<string> unregistered = new List<string>();
					foreach (KeyValuePair<string, List<ILicenceableModule>> module in _modules[licencingScopeName])
					{
						foreach (ILicenceableModule m in module.Value)
						{
							// Only modules needing a licence or a right are unregistered here;
							// modules registered solely because others depend on them are not.
							if ((m.RequireLicenceToRun) || (m.RequireRightToRun))
							{
								// In online mode nothing is unregistered and cached statuses are
								// kept.
								if (FTemporaryOnlineLicencing.Settings.Online)
								{
								}
								else
								{
									if (!unregistered.Contains(m.LicensingInfo.Licence))
									{
#pragma warning disable CS0618 // Type or member is obsolete
										// After the service call, the code is marked as done, the
										// decorator is removed for licence-required modules, and
										// the cached status is dropped so that the next query asks
										// the service again.
										if (res.Check(FLicencing.UnregisterLicencedModule(m.LicensingInfo.Licence)).Error) { return res; }
										unregistered.Add(m.LicensingInfo.Licence);
										if (m.RequireLicenceToRun)
										{
											if (res.Check(FLicencing.UnregisterLicenceDecorator(m.LicensingInfo.ID)).Error) { return res; }
										}
										// Cache access is guarded by _lock, the same monitor
										// _Check holds while updating the cache.
										lock (_lock)
										{
											if (_licencesStatus.ContainsKey(m.LicensingInfo.Licence)) { _licencesStatus.Remove(m.LicensingInfo.Licence); }
										}
#pragma warning restore CS0618 // Type or member is obsolete
									}
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}

		/// <summary>
		/// Określa czy istnieje licencja odpowiadająca zadanemu modułowi lub prawu do modułu
		/// </summary>
		/// <param name="licenced">Stwierdza czy istnieje licencja odpowiadająca modułowi</param>
		/// <param name="module">Obiekt typu implementującego <see cref="ILicenceableModule"/></param>
		static public IResult IsLicenced(out bool licenced, ILicenceableModule module)
		{
			CResult res = new CResult("LicencingManager.IsLicenced");
			licenced = false;
			try
			{
				if (res.Check(Initialize()).Error) { return res; }
				// _Check refreshes and caches the status first, so the indexer below finds the
				// key; registration-based lookup is used because a module instance is given.
				if (res.Add(_Check(module.LicensingInfo.Licence, true)).Error) { return res; }
				LicenceEventType status;
				lock (_lock)
				{
					status = _licencesStatus[module.LicensingInfo.Licence];
				}
				// Only a working licence or one nearing expiry counts as licensed. Every other
				// status, including timeouts and user-limit cases, leaves licenced false.
				if ((status == LicenceEventType.MakeLicenceWorkRevert) || (status == LicenceEventType.MakeLicenceExpiringReminder))
				{
					licenced = true;
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}

		/// <summary>
		/// Określa czy istnieje licencja odpowiadająca zadanemu modułowi lub prawu do modułu
		/// </summary>
		/// <param name="licenced">Stwierdza czy istnieje licencja odpowiadająca modułowi</param>
		/// <param name="licenceCode"> Kod licencji</param>
		static public IResult IsLicenced(out bool licenced, string licenceCode)
		{
			CResult res = new CResult("LicencingManager.IsLicenced");
			licenced = false;
			try
			{
				if (res.Check(Initialize()).Error) { return res; }
				// A bare code is resolved without module registration: offline by querying visible
				// licences whose number starts with the code, online by whether a module licence
				// exists.
				if (res.Add(_Check(licenceCode, false)).Error) { return res; }
				LicenceEventType status;
				lock (_lock)
				{
					status = _licencesStatus[licenceCode];
				}
				if ((status == LicenceEventType.MakeLicenceWorkRevert) || (status == LicenceEventType.MakeLicenceExpiringReminder))
				{
					licenced = true;
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}


		/// <summary>
		/// Określa czy przekroczony został limit użytkowników dla modułu
		/// </summary>
		/// <param name="TooManyUsersLoggedOn">Stwierdza czy przekroczony został limit użytkowników</param>
		/// <param name="module">Obiekt typu implementującego <see cref="ILicenceableModule"/></param>
		static public IResult IsTooManyUsersLoggedOn(out bool TooManyUsersLoggedOn, ILicenceableModule module)
		{
			CResult res = new CResult("LicencingManager.IsTooManyUsersLoggedOn");
			TooManyUsersLoggedOn = false;
			try
			{
				if (res.Check(Initialize()).Error) { return res; }
				// Refreshes and caches the status first, then reads it back from the cache under
				// the lock.
				if (res.Add(_Check(module.LicensingInfo.Licence, true)).Error) { return res; }
				LicenceEventType status;
				lock (_lock)
				{
					status = _licencesStatus[module.LicensingInfo.Licence];
				}
				// Only the TooManyUsersLoggedOn status sets the flag; TooManyUsersForLicence does
				// not.
				if (status == LicenceEventType.TooManyUsersLoggedOn)
				{
					TooManyUsersLoggedOn = true;
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}

		/// <summary>
		/// Określa czy istnieje licencja odpowiadająca zadanemu modułowi jest licencją demonstracyjną
		/// </summary>
		/// <param name="demo">Stwierdza czy zadany moduł ma licencję demonstracyjną</param>
		/// <param name="module">Obiekt typu implementującego <see cref="ILicenceableModule"/></param>
		static public IResult IsDemo(out bool demo, ILicenceableModule module)
		{
			CResult res = new CResult("LicencingManager.IsDemo");
			demo = false;
			try
			{
				// Online mode leaves demo false without any query. Initialize is not called by
				// this method.
				if (FTemporaryOnlineLicencing.Settings.Online)
				{
				}
				else
				{
					ILicence licence = null;
#pragma warning disable CS0618 // Type or member is obsolete
					// The licence is looked up using the module's licence code as prefix; a
					// missing licence becomes an exception recorded in res, with demo left false.
					if (res.Check(FLicencing.GetRegisteredLicenceByPrefix(module.LicensingInfo.Licence, out licence)).Error) { return res; }
					if (licence == null) { throw new Exception("Brak licencji."); }
					// Only LicenceDemo counts; education, beta and developer licences all report
					// false.
					if (licence.Kind == KindOfLicence.LicenceDemo) { demo = true; }
#pragma warning restore CS0618 // Type or member is obsolete
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}

		/// <summary>
		/// Określa czy istnieje licencja odpowiadająca zadanemu modułowi jest licencją edukacyjną
		/// </summary>
		/// <param name="education">Stwierdza czy zadany moduł ma licencję edukacyjną</param>
		/// <param name="module">Obiekt typu implementującego <see cref="ILicenceableModule"/></param>
		static public IResult IsEducation(out bool education, ILicenceableModule module)
		{
			CResult res = new CResult("LicencingManager.IsEducation");
			education = false;
			try
			{
				// Same shape as IsDemo: online answers false, and offline requires a registered
				// licence.
				if (FTemporaryOnlineLicencing.Settings.Online)
				{
				}
				else
				{
					ILicence licence = null;
#pragma warning disable CS0618 // Type or member is obsolete
					if (res.Check(FLicencing.GetRegisteredLicenceByPrefix(module.LicensingInfo.Licence, out licence)).Error) { return res; }
					if (licence == null) { throw new Exception("Brak licencji."); }
					if (licence.Kind == KindOfLicence.LicenceEducation) { education = true; }
#pragma warning restore CS0618 // Type or member is obsolete
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}

		/// <summary>
		/// Zwraca kolekcję modułów implementujących <see cref="ILicenceableModule"/> z licencjami.
		/// </summary>
		/// <param name="modules"></param>
		static public IResult GetLicencableModules(out IList<ILicenceInformation> modules)
		{
			CResult res = new CResult("LicencingManager.GetLicencableModules");
			modules = new List<ILicenceInformation>();
			try
			{
				if (res.Check(Initialize()).Error) { return res; }
				//UKR24_R16265
				List<string> licences = new List<string>();
				// Walks every scope and module; only modules needing a licence to run are listed.
				foreach (var scope in _modules)
				{
					foreach (KeyValuePair<string, List<ILicenceableModule>> module in scope.Value)
					{
						foreach (var m in module.Value)
						{
							if (m.RequireLicenceToRun)
							{
								// Online entries carry only the online licence and are added for
								// each such module, without the duplicate check used offline.
								if (FTemporaryOnlineLicencing.Settings.Online)
								{
									modules.Add(new _LicenceableInformaction(m, null, FOnlineLicencing.GetModuleLicence(m.LicensingInfo.Licence)));
									licences.Add(m.LicensingInfo.Licence);
								}
								else
								{
									// Offline, a licence code shared by several modules is listed
									// once, for the first module met.
									if (licences.Contains(m.LicensingInfo.Licence)) { continue; }
#pragma warning disable CS0618 // Type or member is obsolete
									ILicence licence = null;
									if (res.Check(FLicencing.GetRegisteredLicenceByPrefix(m.LicensingInfo.Licence, out licence)).Error) { return res; }
									// Modules without a registered offline licence are left out of
									// the list.
									if (licence != null)
									{
										modules.Add(new _LicenceableInformaction(m, licence, null));
										licences.Add(m.LicensingInfo.Licence);
									}
#pragma warning restore CS0618 // Type or member is obsolete
								}
							}
						}
					}
				}
				//UKR24_R16265^
			}
			catch (Exception e)
			{
				res.Add(e);
				// On failure the caller gets an empty list rather than a partial one, together
				// with the error in res.
				modules = new List<ILicenceInformation>();
			}
			return res;
		}

		/// <summary>
		/// Lists the modules of one scope that need a licence to run, without checking any licence
		/// state. An unknown scope makes the indexer throw; the exception goes into res and modules
		/// stays null.
		/// </summary>
		static public IResult GetLicencableModulesByScope(string licencingScopeName, out IEnumerable<ILicenceableModule> modules)
		{
			CResult res = new CResult("LicencingManager.GetLicencableModules");
			modules = null;
			try
			{
				if (res.Check(Initialize()).Error) { return res; }
				var licenceableModules = new List<ILicenceableModule>();
				foreach (KeyValuePair<string, List<ILicenceableModule>> module in _modules[licencingScopeName])
				{
					foreach (var m in module.Value)
					{
						if (m.RequireLicenceToRun)
						{
							licenceableModules.Add(m);
						}

					}
				}
				modules = licenceableModules;
			}
			catch (Exception e)
			{
				res.Add(e);
			}

			return res;
		}

		/// <summary>
		/// Finds a licence-required module whose licensing ID equals the first three characters of
		/// the licence prefix; when several match, the last one found wins. The match is wrapped
		/// together with the given offline licence.
		/// </summary>
		static IResult GetLicencableModuleByIdentifier(out ILicenceInformation module, ILicence license)
		{
			CResult res = new CResult("LicencingManager.GetLicencableModules");
			module = null;
			try
			{
				if (res.Check(Initialize()).Error) { return res; }
				foreach (var scope in _modules)
				{
					foreach (KeyValuePair<string, List<ILicenceableModule>> module_ in scope.Value)
					{
						foreach (var m in module_.Value)
						{
							if (m.RequireLicenceToRun
#pragma warning disable CS0618 // Type or member is obsolete
								&& m.LicensingInfo.ID == license.Prefix.Substring(0, 3)
#pragma warning restore CS0618 // Type or member is obsolete
								)
							{
								module = new _LicenceableInformaction(m, license, null);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				res.Add(e);
				module = null;
			}
			return res;
		}
		/// <summary>
		/// Metoda zwraca tekst z informacją do czego upoważnia licencja oraz dodatkowe informacje o komponentach używanych w modułach.
		/// </summary>
		static public CLicenceDecorate ComponentsDescriber(ILicence licence)
		{
			// Serves as the decorator registered in RegisterLicencesByScope; the result of the
			// module lookup is passed to CResult.Verify.
			ILicenceInformation licenceInformation = null;
			CResult.Verify(GetLicencableModuleByIdentifier(out licenceInformation, licence));
			if (licenceInformation != null)
			{
				// Licence here is the module's licence code from its licensing info; a module
				// without one gets an empty decoration.
				if (licenceInformation.Licence == null) { return new CLicenceDecorate(string.Empty, string.Empty); }
				// The components text falls back to the first three characters of the licence
				// prefix when the module gives no description.
				return new CLicenceDecorate
						(
							string.IsNullOrWhiteSpace(licenceInformation.LicenceComponents) ? licence.Prefix.Substring(0,3) : licenceInformation.LicenceComponents,
							licenceInformation.LicenceDescription,
							licenceInformation.LicenceModuleLimits
						);
			}
			// With no matching module, the name and description are both empty.
			return new CLicenceDecorate(string.Empty, string.Empty);
		}

		/// <summary>
		/// Kontener na informacje o modułach
		/// </summary>
		private class _LicenceableInformaction : ThreeElementContainer<ILicenceableModule, ILicence, OnlineLicencing.Interfaces.Entities.Licence>, ILicenceInformation
		{
			/// <summary>
			/// Konstruktor
			/// </summary>
			/// <param name="module"></param>
			/// <param name="licence"></param>
			/// <param name="onlineLicence"></param>
			internal _LicenceableInformaction(ILicenceableModule module, ILicence licence, OnlineLicencing.Interfaces.Entities.Licence onlineLicence)
				: base(module, licence, onlineLicence) { }

			/// <summary>
			/// Nazwa modułu
			/// </summary>
			public string ModuleName { get { return Param1.LicensingInfo.Name; } }

			/// <summary>
			/// Nazwa licencji
			/// </summary>
			public string Licence { get { return Param1.LicensingInfo.Licence; } }

			/// <summary>
			/// Numer licencji
			/// </summary>
			public string LicenceNumber { get { return Param2 != null ? Param2.LicenceNumber : Param3.LicenceNumber; } }

			/// <summary>
			/// Kod danych
			/// </summary>
			public string LicenceDataCode { get { return Param2 != null ? Param2.DataCode : string.Empty; } }

			/// <summary>
			/// Opis licencji
			/// </summary>
			public string LicenceDescription
			{
				// Builds the description from the online licence when present, otherwise from the
				// offline one; with neither, the result is empty.
				get
				{
					string result = "";
					if (Param3 != null)
					{
						// The online kind is appended directly, followed by the user-limit text of
						// the enabled functionality named "Main".
						result += Param3.Kind;
						var main = Param3.Functionalities.FirstOrDefault(f => f.Enabled && f.Name == "Main");
						if (main != null)
						{
							// UseLimit 0 means no user limit; UseLimit 5, for example, gives "dla
							// 5 użytkowników".
							if (main.UseLimit == 0)
								result += "bez limitu użytkowników";
							else if (main.UseLimit == 1)
								result += "dla 1 użytkownika";
							else
								result += $"dla {main.UseLimit} użytkowników";

							// Each number limit is listed. A value that parses to a positive
							// integer is shown as a limit; anything else (0, negative or
							// non-numeric) is shown as unlimited. Example: value "3" appends ",
							// name z limitem 3".
							foreach (var numberLimit in main.Numbers)
							{
								var limit = 0;
								if (int.TryParse(numberLimit.Value, out limit) && limit > 0)
								{
									result += $", {numberLimit.Name} z limitem {numberLimit.Value}";
								}
								else
								{
									result += $", {numberLimit.Name} bez limitu";
								}
							}

							// The validity date is shown only when it lies before
							// SCTDateTime.MaxValue.
							if (main.ValidTo < SCTDateTime.MaxValue)
							{
								result += $", do {main.ValidTo.ToShortDateString()}";
							}
						}
					}
					//UKR24_R12798
					else if (Param2 != null)
					{
						// Offline kinds map to Polish names; both final kinds read as full, and
						// unlisted kinds fall through to the not-specified text.
						switch (Param2.Kind)
						{
							case KindOfLicence.LicenceFinal:
								result += "Pełna";
								break;
							case KindOfLicence.LicenceFinalOld:
								result += "Pełna";
								break;
							case KindOfLicence.LicenceBeta:
								result += "Beta";
								break;
							case KindOfLicence.LicenceDemo:
								result += "Demonstracyjna";
								break;
							case KindOfLicence.LicenceDeveloper:
								result += "Deweloperska";
								break;
							case KindOfLicence.LicenceEducation:
								result += "Edukacyjna";
								break;
							case KindOfLicence.LicenceNotSpecified:
							default:
								result += "Nieokreślona";
								break;
						}
						result += ", ";
						// UsersLimit 0 means unlimited users.
						if (Param2.UsersLimit == 0)
							result += "bez limitu użytkowników";
						else if (Param2.UsersLimit == 1)
							result += "dla 1 użytkownika";
						else
							result += string.Format("dla {0} użytkowników", Param2.UsersLimit);
						result += ", ";
						// An application limit of 0 or less means unlimited; otherwise it is
						// scaled by the module's multiplier, so AppLimit 2 with multiplier 10
						// gives "z limitem 20", plus the module's limit description when it has
						// one.
						if (Param2.AppLimit <= 0)
						{
							if (string.IsNullOrEmpty(Param1.LicensingInfo.LicenceAppLimitDescription)) { result += "bez limitu"; }
							else { result += string.Format("bez limitu {0}", Param1.LicensingInfo.LicenceAppLimitDescription); }
						}
						else
						{
							if (string.IsNullOrEmpty(Param1.LicensingInfo.LicenceAppLimitDescription)) { result += string.Format("z limitem {0}", Param2.AppLimit * Param1.LicensingInfo.LicenceAppLimitMultiplier); }
							else { result += string.Format("z limitem na {0} {1}", Param2.AppLimit * Param1.LicensingInfo.LicenceAppLimitMultiplier, Param1.LicensingInfo.LicenceAppLimitDescription); }
						}
						// Expiry is appended unless the timeout equals SCTDateTime.MaxValue, using
						// only the date part.
						if (Param2.TimeOut != SCTDateTime.MaxValue)
						{
							result += string.Format(", do {0}", Param2.TimeOut.Date.ToShortDateString());
						}
					}
					//UKR24_R12798^
					return result;
				}
			}

			/// <summary>
			/// Limity dot. modułu w opisie licencji
			/// </summary>
			public string LicenceModuleLimits
			{
				// Same limit text as in LicenceDescription, without the kind, user-limit and date
				// parts.
				get
				{
					string result = "";
					if (Param3 != null)
					{
						// Here the "Main" functionality is matched by Code, whereas
						// LicenceDescription matches it by Name.
						var main = Param3.Functionalities.FirstOrDefault(f => f.Enabled && f.Code == "Main");
						if (main != null)
						{
							// Each entry starts with ", ", so a non-empty online result begins
							// with a separator.
							foreach (var numberLimit in main.Numbers)
							{
								var limit = 0;
								if (int.TryParse(numberLimit.Value, out limit) && limit > 0)
								{
									result += $", {numberLimit.Name} z limitem {numberLimit.Value}";
								}
								else
								{
									result += $", {numberLimit.Name} bez limitu";
								}
							}
						}
					}
					//UKR24_R12798
					else if (Param2 != null)
					{
						// Offline, only the application limit is described, with the same scaling
						// as in LicenceDescription.
						if (Param2.AppLimit <= 0)
						{
							if (string.IsNullOrEmpty(Param1.LicensingInfo.LicenceAppLimitDescription)) { result += "bez limitu"; }
							else { result += string.Format("bez limitu {0}", Param1.LicensingInfo.LicenceAppLimitDescription); }
						}
						else
						{
							if (string.IsNullOrEmpty(Param1.LicensingInfo.LicenceAppLimitDescription)) { result += string.Format("z limitem {0}", Param2.AppLimit * Param1.LicensingInfo.LicenceAppLimitMultiplier); }
							else { result += string.Format("z limitem na {0} {1}", Param2.AppLimit * Param1.LicensingInfo.LicenceAppLimitMultiplier, Param1.LicensingInfo.LicenceAppLimitDescription); }
						}
					}
					//UKR24_R12798^
					return result;
				}
			}

			/// <summary>
			/// Licencje modułu
			/// </summary>
			public string LicenceComponents { get { return Param1.LicensingInfo.GetLicenceComponentsDescription(); } }

			/// <summary>
			/// Klucza USB
			/// </summary>
			public bool LicenceHardKey { get { return Param2 != null ? Param2.HardKey : false; } }
		}

		/// <summary>
		/// Metoda zapisuje status wskazanej licencji i jeżeli licencja nie jest dostępna dla zalogowanego użytkownika, wyświetla komunikat lub wylogowuje z firmy
		/// </summary>
		/// <param name="moduleID"></param>
		/// <param name="status"></param>
		static private IResult _Check(string moduleID, LicenceEventType status)
		{
			// Stores a status and reacts to it. The store runs under _lock, while user-facing
			// messages and the firm log-off happen in finally, after the lock is released.
			CResult res = new CResult("Check");
			string message = string.Empty;
			bool haveToLoggOff = false;
			bool needtoshow = false;
			try
			{

				lock (_lock)
				{
					if (_licencesStatus.ContainsKey(moduleID))
					{
						// A message may be shown only when a cached status actually changed; the
						// first status stored for a code never sets needtoshow.
						needtoshow = _licencesStatus[moduleID] != status;
						_licencesStatus[moduleID] = status;
					}
					else { _licencesStatus.Add(moduleID, status); }
					// _lock.State guards against nested evaluation. While LicencingStatusChanged
					// or a LicencingChanged handler runs, a re-entrant _Check on the same thread
					// still caches its status but skips the evaluation and notification.
					if (!_lock.State)
					{
						_lock.State = true;
						res.Check(LicencingStatusChanged(out message, out haveToLoggOff));
						// Subscribers are notified after every top-level status store, whether or
						// not the value changed.
						if (LicencingChanged != null) { LicencingChanged(); }
						_lock.State = false;
					}
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			finally
			{
				// Log-off happens whenever the evaluation demands it, even if the status did not
				// change; a plain warning requires both a message and a changed status.
				if (haveToLoggOff)
				{
					if (!string.IsNullOrEmpty(message)) { Messenger.ShowError(message + "\nNastąpi wylogowanie z firmy."); }
					else { Messenger.ShowError("Nastąpi wylogowanie z firmy."); }
					res.Check(FApplication.FirmLogOff());
				}
				else
				{
					if (!string.IsNullOrEmpty(message) & needtoshow) 
						Messenger.ShowMessage(MessengerButtons.OK, MessengerIcon.Warning, message);
				}
			}
			return res;
		}

		/// <summary>
		/// Interprets the licensing state for the current session. Whichever licence triggered the
		/// call, only the module serving the documents repository functionality is examined.
		/// </summary>
		static private IResult LicencingStatusChanged(out string message, out bool haveToLoggOff)
		{
			CResult res = new CResult("Interpretacja stanu licencji");
			message = string.Empty;
			haveToLoggOff = false;
			try
			{
				// Nothing is reported without an open session, or while the database is being
				// upgraded, created or unlinked.
				if (!FCommonServer.CurrentSessionOpened) { return res; }
				if (DatabaseUpgradingScope.Upgrading || DatabaseCreatingScope.Creating || DatabaseUnlinkingScope.Unlinking) { return res; }

				ILicenceableModule dmslocker = ApplicationLineResourcesManager.GetLicenceableModuleByFunctionality(ApplicationFuncionality.DocumentsRepository);
				// The check applies only when that module exists, needs a licence and is required
				// to run; while its configuration is in progress nothing is reported.
				if (dmslocker != null && dmslocker.RequireLicenceToRun && dmslocker.RequiredToRun)
				{
					if (dmslocker.ConfigurationInProgress) { return res; }
					// Defaults to a working status, which online mode keeps because only offline
					// mode reads the registered status.
					LicenceEventType status_ = LicenceEventType.MakeLicenceWorkRevert;
					if (!FTemporaryOnlineLicencing.Settings.Online)
#pragma warning disable CS0618 // Type or member is obsolete
						SCTUtility.Verify(FLicencing.GetRegisteredModuleStatus(dmslocker.LicensingInfo.Licence, out status_));
#pragma warning restore CS0618 // Type or member is obsolete
					// Messages are built only when a user is logged in and only in offline mode.
					if (FLoginService.IsAnyUserLoggedIn())
					{
						if (!FTemporaryOnlineLicencing.Settings.Online)
						{
							ILicence dmslicence = null;
#pragma warning disable CS0618 // Type or member is obsolete
							res.Check(FLicencing.GetRegisteredLicenceByPrefix(dmslocker.LicensingInfo.Licence, out dmslicence));
#pragma warning restore CS0618 // Type or member is obsolete
							string moduleName = string.Empty;
							// The name shown is the first three characters of the licence code, or
							// the whole code when it has three characters or fewer.
							if (dmslocker.LicensingInfo.Licence.Length > 3)
							{
								moduleName = dmslocker.LicensingInfo.Licence.Substring(0, 3);
							}
							else
							{
								moduleName = dmslocker.LicensingInfo.Licence;
							}

							// Most statuses force a log-off; the expiring reminder only warns, and
							// unlisted statuses such as a working licence produce neither.
							switch (status_)
							{
								case LicenceEventType.MakeLicenceChangeReverted:
									message = string.Format("Nie istnieje aktywna licencja odpowiadająca modułowi {0}", moduleName);
									haveToLoggOff = true;
									break;
								case LicenceEventType.MakeLicenceReleaseReverted:
									if ((dmslicence != null) && (!string.IsNullOrEmpty(dmslicence.ErrorInfo))) { message = string.Format("Odczyt aktywnej licencji odpowiadającej modułowi {0} zakończył się błędem: {1}", moduleName, dmslicence.ErrorInfo); }
									else { message = string.Format("Odczyt aktywnej licencji odpowiadającej modułowi {0} zakończył się błędem", moduleName); }
									haveToLoggOff = true;
									break;
								case LicenceEventType.LicenceTimeOut:
								case LicenceEventType.LicenceTimeOutRevert:
									if ((dmslicence != null) && (!string.IsNullOrEmpty(dmslicence.ErrorInfo))) { message = string.Format("Aktywna licencja odpowiadająca modułowi {0} wygasła: {1}", moduleName, dmslicence.ErrorInfo); }
									else { message = string.Format("Aktywna licencja odpowiadająca modułowi {0} wygasła", moduleName); }
									haveToLoggOff = true;
									break;
								case LicenceEventType.MakeLicenceExpiringReminder:
									{
										string reminder_msg_out = "";
										// Uses the licensing service's reminder text; if that call
										// fails, a generic reminder is used instead.
										if (res.Check(FLicencing.GetLicenceExpiringReminderText(dmslicence, moduleName, out reminder_msg_out)).Error)
											message = string.Format("W najbliższym czasie licencja odpowiadająca modułowi {0} stanie się nieaktualna", moduleName);
										else
											message = reminder_msg_out;
									}
									break;
								case LicenceEventType.TooManyUsersLoggedOn:
									message = string.Format("Limit zalogowanych użytkowników dla modułu {0} został przekroczony", moduleName);
									haveToLoggOff = true;
									break;
								case LicenceEventType.TooManyUsersForLicence:
									message = string.Format("Limit użytkowników z prawem do modułu {0} został przekroczony", moduleName);
									haveToLoggOff = true;
									break;
								case LicenceEventType.NoRightToLicence:
									message = string.Format("Użytkownik nie ma uprawnień do modułu {0}", moduleName);
									haveToLoggOff = true;
									break;
								//UKR24_R14166
								case LicenceEventType.LockingError:
									message = string.Format("Błąd zablokowania licencji do modułu {0}", moduleName);
									haveToLoggOff = true;
									break;
								//UKR24_R14166^
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}


		/// <summary>
		/// Metoda ustala status wskazanej licencji i przekazuje go do sprawdzenia dostępności dla zalogowanego użytkownika
		/// </summary>
		/// <param name="moduleID"></param>
		/// <param name="seekByModuleRegistration"></param>
		static private IResult _Check(string moduleID, bool seekByModuleRegistration)
		{
			// Resolves the current status for a code and hands it to the other _Check overload,
			// which caches it and reacts.
			CResult res = new CResult("Check");
			try
			{
				LicenceEventType actual;
				if (FTemporaryOnlineLicencing.Settings.Online)
				{
					// Online: a registered module asks for its module state, while a bare code
					// counts as working when a module licence exists and as missing otherwise.
					if (seekByModuleRegistration)
					{
						actual = FOnlineLicencing.GetModuleLicenceState(moduleID);
					}
					else
					{
						//UKR24_R12798
						var licence = FOnlineLicencing.GetModuleLicence(moduleID);
						if (licence == null)
						{
							actual = LicenceEventType.MakeLicenceChangeReverted;
						}
						else
						{
							actual = LicenceEventType.MakeLicenceWorkRevert;
						}
						//UKR24_R12798^
					}
				}
				else
				{
					// Offline with registration: the status registered for the module is used, and
					// a failed lookup returns before anything is cached.
					if (seekByModuleRegistration)
					{
#pragma warning disable CS0618 // Type or member is obsolete
						if (res.Check(FLicencing.GetRegisteredModuleStatus(moduleID, out actual)).Error) { return res; }
#pragma warning restore CS0618 // Type or member is obsolete
					}
					else
					{
#pragma warning disable CS0618 // Type or member is obsolete
						List<ILicence> licences;
						// Offline without registration: visible licences whose number starts with
						// the code are queried and only the first row decides, expired giving
						// LicenceTimeOut and otherwise working; no rows means the licence is
						// missing.
						DSLicencing.LicencesDataTable licencesTable = new DSLicencing.LicencesDataTable();
						ICondition visibleRightsCondition = new CCondition(licencesTable.VisibleColumn, true);
						ICondition licenceCondition = new CCondition(licencesTable.LicenceNumberColumn, SSOperationType.Starting, moduleID);
						ICondition[] conditions = new ICondition[] { visibleRightsCondition, licenceCondition };
						if (res.Check(FLicencing.GetLicences(true, conditions, out licences)).Error) { return res; }
#pragma warning restore CS0618 // Type or member is obsolete
						if ((licences != null) && (licences.Count > 0))
						{
							if (licences[0].Expired) { actual = LicenceEventType.LicenceTimeOut; }
							else { actual = LicenceEventType.MakeLicenceWorkRevert; }
						}
						else { actual = LicenceEventType.MakeLicenceChangeReverted; }
					}

				}
				if (res.Check(_Check(moduleID, actual)).Error) { return res; }
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}

		/// <summary>
		/// Tells whether a code belongs to a module in the registry by exact match on its licence
		/// code; _Check uses this to choose registration lookup or table lookup.
		/// </summary>
		static private bool IsOwnModule(string licencePrefix)
		{
			 // Holds _lock while walking the nested registry.
			 lock (_lock)
			{
				foreach (var scope in _modules.Values)
				{
					foreach (var modules in scope.Values)
					{
						foreach (var module in modules)
						{
							if (module.LicensingInfo.Licence == licencePrefix) { return true; }
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Metoda jest wykonywana przy zmianie licencji. Przepisuje aktualny status i informuje modułu o zmianie.
		/// </summary>
		static private IResult FLicencing_LicenceChanged(object sender, LicenceChangedEventArgs args)
		{
			CResult res = new CResult("LicencingManager.FLicencing_LicenceChanged");
			try
			{
				// Reacts to an offline licence change by re-resolving its prefix: own modules by
				// registration, other prefixes through the licences table.
				if (res.Check(_Check(args.Licence.Prefix, IsOwnModule(args.Licence.Prefix))).Error) { return res; }
			}
			catch (Exception e)
			{
				res.Add(e);
			}
			return res;
		}


		/// <summary>
		/// Metoda wywoływana w razie konieczności sprawdzenia wszystkich licencji
		/// </summary>
		/// <param name="prefix"></param>
		/// <param name="eventType"></param>
		/// <param name="res"></param>
		/// <returns></returns>
		static private IResult _LicencesProblem(string prefix, LicenceEventType eventType, IResult res)
		{
			// Callback passed with licence-required registrations. It first caches the status
			// reported by the service, then re-resolves every cached code.
			CResult result = new CResult("LicencingManager.LicencesProblem");
			try
			{
				if (result.Check(_Check(prefix, eventType)).Error) { return result; }
				lock (_lock)
				{
					// Keys are copied first because each _Check rewrites _licencesStatus, which
					// would break enumeration of the live key collection.
					List<string> licences = new List<string>();
					foreach (string licence in _licencesStatus.Keys) { licences.Add(licence); }
					// The whole sweep runs under _lock, and nested _Check calls re-enter the
					// monitor on the same thread; the first failure stops the sweep.
					foreach (var licence in licences) { if (result.Check(_Check(licence, IsOwnModule(licence))).Error) { return result; } }
				}
			}
			catch (Exception e)
			{
				result.Add(e);
			}
			return result;
		}

		#endregion

		#endregion
		#endregion
	}
}
