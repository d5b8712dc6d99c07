/*
 * Keeps an in-process registry of parameter groups and their definitions, and reads and writes
 * parameter values through the database-scoped configuration store. It also checks module and
 * functionality licences and the current user's rights. Definitions go into the shared static
 * _data dictionary under a lock. Value access looks up, or first defines, a configuration entity
 * keyed by the parameter Guid's string form: reads follow a per-session reload limited to once
 * every 30 seconds, and writes can be saved at once. Install, SetBoolParametersValues and the
 * GetAllDefined methods walk the registry or the creation scope and go through the
 * single-parameter get and set methods. Licence checks resolve a module, test its online or
 * registered licence state, then optionally check the user's operation right.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Symfonia.Common.Defs;
using Symfonia.Common.DAL;
using Symfonia.Common.Licencing;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using Symfonia.Common.Application;

namespace PrilaDex.Tools
{
  /// <summary>
  /// Usługa dostarczająca informacji o parametrach konfiguracji ogólnej systemu
  /// </summary>
  public static class ParametersService
  {
    /// <summary>
    /// Registry shared by all callers in the process. A group Guid maps to a pair whose Parameter1
    /// is the group definition and whose Parameter2 holds that group's parameter definitions keyed
    /// by parameter Guid. The dictionary is also the lock object for registration and for the bulk
    /// read methods.
    /// </summary>
    private static Dictionary<Guid, SimpleTwoElementContainer<ParametersGroupDefinition, Dictionary<Guid, ParameterDefinition>>> _data = new Dictionary<Guid, SimpleTwoElementContainer<ParametersGroupDefinition, Dictionary<Guid, ParameterDefinition>>>();
    /// <summary>
    /// Rejestracja grupy parametrów
    /// </summary>
    /// <param name="definition">Definicja grupy parametrów</param>
    public static void RegisterGroup(ParametersGroupDefinition definition)
    {
      lock (_data)
      {
        // A second registration with an existing Identifier is ignored, so the first definition
        // and any parameters already registered under it are kept.
        if (!_data.ContainsKey(definition.Identifier))
        {
          _data.Add(definition.Identifier, new SimpleTwoElementContainer<ParametersGroupDefinition, Dictionary<Guid, ParameterDefinition>>(definition, new Dictionary<Guid, ParameterDefinition>()));
        }
      } 
    }
    /// <summary>
    /// Rejestracja definicji parametru ogólnego - nienależącego do żadnej grupy
    /// </summary>
    /// <param name="definition">Parametr ogólny</param>
    public static void RegisterParameter(ParameterDefinition definition)
    {
      // General parameters live in a group with Guid.Empty and an empty name. Registering that
      // group on every call does no harm because RegisterGroup keeps the first instance.
      RegisterGroup(new ParametersGroupDefinition(Guid.Empty, ""));
      RegisterParameter(Guid.Empty, definition);
    }
    /// <summary>
    /// Rejestracja definicji parametru w wybranej grupie
    /// </summary>
    /// <param name="groupIdentifier">Identyfiaką grupy parametrów</param>
    /// <param name="definition">Definicja parametru</param>
    public static void RegisterParameter(Guid groupIdentifier, ParameterDefinition definition)
    {
      lock (_data)
      {
        // A parameter for a group that was never registered is dropped without an error, so
        // RegisterGroup has to run first. A duplicate parameter id within one group keeps the
        // first definition. Each group has its own dictionary, so the same id can appear in
        // several groups.
        if (_data.ContainsKey(groupIdentifier))
        {
          if (!_data[groupIdentifier].Parameter2.ContainsKey(definition.Identifier))
          {
            _data[groupIdentifier].Parameter2.Add(definition.Identifier, definition);
          }
        }
      } 
    }
    /// <summary>
    /// Wykonanie procedury związanej z rejestracją parametrów systemu
    /// (procedura wykonywana po procedurze  tworzącej bazę danych)
    /// </summary>
    /// <returns>Status operacji</returns>
    public static IResult Install()
    {
      CResult rr = new CResult("ParametersService.Install");
      try
      {
        // Runs only while a database is being created or upgraded and a parameter set was
        // supplied; otherwise it returns a result with no errors.
        if (CreatingDatabasePrametersScope.ParametersToCreate != null && (DatabaseCreatingScope.Creating || DatabaseUpgradingScope.Upgrading))
        {
          // Flattens every group's parameters into one list so that all values are written in one
          // batch followed by a single save.
          List<ParameterValue> values = new List<ParameterValue>();
          foreach (ParametersGroupData gd in CreatingDatabasePrametersScope.ParametersToCreate)
          {
            foreach (ParameterData pd in gd.Parameters)
            {
              values.Add(pd.Value);
            }
          }
          // SetBoolParametersValues forces a configuration reload first and saves once at the end;
          // the first failure ends Install with that error in rr.
          if (rr.Check(SetBoolParametersValues(values)).Error) return rr;
        }
      }
      catch (Exception exp)
      {
        rr.Add(exp);
      }
      return rr;
    }
    #region Sesja
    private static ParametersServiceSessionData SessionData
    {
      get
      {
        // The key resolves to "PrilaDex.Tools.ParametersServiceSessionData", so every call within
        // one session finds the same instance.
        string key = String.Format("PrilaDex.Tools.{0}", typeof(ParametersServiceSessionData).Name);
        ParametersServiceSessionData sessionData = FCommonServer.CurrentSession.GetData<ParametersServiceSessionData>(key);
        if (sessionData == null)
        {
          sessionData = new ParametersServiceSessionData();
          // Created on first use and stored back into the session, so the reload timestamp carries
          // over between calls in that session.
          FCommonServer.CurrentSession[key] = sessionData;
        }
        return sessionData;
      }
    }
    #region Session data
    class ParametersServiceSessionData
    {
      /// <summary>
      /// MinValue makes the first refresh in a session always load, because MinValue plus 30
      /// seconds is earlier than any current time.
      /// </summary>
      public DateTime LastDatabaseConfigLoadTime = DateTime.MinValue;
    }
    #endregion
    /// <summary>
    /// Odświeżenie konfiguracji bazodanowej
    /// </summary>
    /// <param name="forceRefresh">Wymuszenie odświeżenia pomimo braku up[łyniecia limitu czasowego</param>
    public static IResult RefreshDatabaseConfig(bool forceRefresh)
    {
      CResult rr = new CResult("ParametersService.RefreshDatabaseConfig");
      try
      {
        // Without forceRefresh, the configuration is reloaded only when more than 30 seconds have
        // passed since the last successful load in this session. Example: with a load at t=0 s, a
        // call at t=20 s skips and a call at t=31 s reloads. At exactly t=30 s the strict
        // comparison still skips.
        if (forceRefresh || SessionData.LastDatabaseConfigLoadTime.AddSeconds(30) < SCTDateTime.Now)
        {
          if (rr.Check(DALFInitialization.LoadDatabaseConfig()).Error) return rr;
          // The timestamp is updated only after a successful load, so a failed load is retried on
          // the next call instead of being held back for 30 seconds.
          SessionData.LastDatabaseConfigLoadTime = SCTDateTime.Now;
        }
      }
      catch (Exception exp)
      {
        rr.Add(exp);
      }
      return rr;
    }
    #endregion
    /// <summary>
    /// Pobranie wartości parametru
    /// </summary>
    /// <typeparam name="T">Typ parametru</typeparam>
    /// <param name="parameterIdentifier">Identyfikator parametru</param>
    /// <param name="value">Wartość parametru</param>
    /// <returns>Status operacji</returns>
    public static IResult GetParameterValue<T>(Guid parameterIdentifier, out T value)
    {
      // This overload always asks for a reload, but RefreshDatabaseConfig still limits it to once
      // per 30 seconds.
      return GetParameterValue<T>(true, parameterIdentifier, out value);
    }
    /// <summary>
    /// Ustawienie wartości parametru
    /// </summary>
    /// <typeparam name="T">Typ parametru</typeparam>
    /// <param name="parameterIdentifier">Identyfikator parametru</param>
    /// <param name="value">Wartość parametru</param>
    /// <returns>Status operacji</returns>
    public static IResult SetParameterValue<T>(Guid parameterIdentifier, T value)
    {
      // This overload saves the database configuration right after the single write.
      return SetParameterValue<T>(true, parameterIdentifier, value);
    }
    /// <summary>
    /// Pobranie wartości parametru
    /// </summary>
    /// <typeparam name="T">Typ parametru</typeparam>
    /// <param name="parameterIdentifier">Identyfikator parametru</param>
    /// <param name="forceConfigReload">Wymuszenie odswieżenia wszystkich parametrów konfigiracji</param>
    /// <param name="value">Wartość parametru</param>
    /// <returns>Status operacji</returns>
    public static IResult GetParameterValue<T>(bool forceConfigReload, Guid parameterIdentifier, out T value)
    {
      CResult rr = new CResult("ParametersService.GetParameterValue");
      // value stays default(T) whenever an error stops the method early or an exception is caught.
      value = default(T);
      try
      {
        if (forceConfigReload)
        {
          // Passes false, so even with forceConfigReload set, the reload is still limited by the
          // 30-second window.
          if (rr.Check(RefreshDatabaseConfig(false)).Error) return rr;
        }
        // The configuration key is the Guid's default string form, the same key SetParameterValue
        // uses, so both methods address one entity per parameter.
        bool exists = false; if (rr.Check(FConfig.EntityExists(parameterIdentifier.ToString(), ConfigEntryScope.Database, out exists)).Error) return rr;
        if (!exists)
        {
          // A parameter that is read before it was ever written is first defined with false as its
          // initial value. The entity therefore exists for later writes, and a bool read of an
          // unknown id yields false.
          if (rr.Check(FConfig.DefineEntity(parameterIdentifier.ToString(), false, ConfigEntryScope.Database)).Error) return rr;
        }
        if (rr.Check(FConfig.GetEntityValue<T>(parameterIdentifier.ToString(), ConfigEntryScope.Database, out value)).Error) return rr;
      }
      catch (Exception exp)
      {
        rr.Add(exp);
      }
      return rr;
    }
    /// <summary>
    /// Ustawienie wartości parametru
    /// </summary>
    /// <typeparam name="T">Typ parametru</typeparam>
    /// <param name="parameterIdentifier">Identyfikator parametru</param>
    /// <param name="forceConfigSave">Wymuszenie zapisu parametrów konfiguracji</param>
    /// <param name="value">Wartość parametru</param>
    /// <returns>Status operacji</returns>
    public static IResult SetParameterValue<T>(bool forceConfigSave, Guid parameterIdentifier, T value)
    {
      CResult rr = new CResult("ParametersService.SetParameterValue");
      try
      {
        bool exists = false; if (rr.Check(FConfig.EntityExists(parameterIdentifier.ToString(), ConfigEntryScope.Database, out exists)).Error) return rr;
        if (!exists)
        {
          // Same define-if-missing step as in GetParameterValue, so writing to an unknown id
          // creates the entity before setting its value.
          if (rr.Check(FConfig.DefineEntity(parameterIdentifier.ToString(), false, ConfigEntryScope.Database)).Error) return rr;
        }
        if (rr.Check(FConfig.SetEntityValue(parameterIdentifier.ToString(), value, ConfigEntryScope.Database)).Error) return rr;
        // With forceConfigSave false, this method does not call SaveDatabaseConfig.
        // SetBoolParametersValues relies on this to write many values and save only once.
        if (forceConfigSave)
        {
          if (rr.Check(DALFInitialization.SaveDatabaseConfig()).Error) return rr;
        }
      }
      catch (Exception exp)
      {
        rr.Add(exp);
      }
      return rr;
    }
   /// <summary>
    /// Pobranie wartości bool parametru
    /// </summary>
    /// <param name="identifier">Identyfikator parametru</param>
   /// <returns>Odczytana wartość</returns>
    public static bool GetBoolParameterValue(Guid identifier)
    {
      bool result;
      // The status goes to CResult.Verify instead of being returned, so callers receive only the
      // value. After a failed read, result holds the default false.
      CResult.Verify(GetParameterValue<bool>(identifier, out result));
      return result;
    }
    /// <summary>
    /// Pobranie wartości bool parametru
    /// </summary>
    /// <param name="identifier">Identyfikator parametru</param>
    /// <param name="forceConfigReload">Wymuszenie odswieżenia wszystkich parametrów konfigiracji</param>
    /// <returns>Odczytana wartość</returns>
    public static bool GetBoolParameterValue(bool forceConfigReload, Guid identifier)
    {
      bool result;
      // Same as the overload above, except that passing false for forceConfigReload skips the
      // reload step entirely.
      CResult.Verify(GetParameterValue<bool>(forceConfigReload, identifier, out result));
      return result;
    }
    /// <summary>
    /// Pobranie wartości bool parametru
    /// </summary>
    /// <param name="identifier">Identyfikator parametru</param>
    /// <param name="value">Odczytana wartość</param>
    /// <returns>Status operacji</returns>
    public static IResult GetBoolParameterValue(Guid identifier, out bool value)
    {
      return GetParameterValue<bool>(identifier, out value);
    }
    /// <summary>
    /// Pobranie wartości string parametru
    /// </summary>
    /// <param name="identifier">Identyfikator parametru</param>
    /// <returns>Odczytana wartość</returns>
    public static string GetStringParameterValue(Guid identifier)
    {
      string result;
      // Reads through the generic path with a time-limited reload. An undefined id is first
      // defined with false before it is read as a string.
      CResult.Verify(GetParameterValue<string>(identifier, out result));
      return result;
    }
    /// <summary>
    /// Ustawienie wartości bool parametrów
    /// </summary>
    /// <param name="values">Definicje parametrów</param>
    /// <returns>Status operacji</returns>
    public static IResult SetBoolParametersValues(IEnumerable<ParameterValue> values)
    {
      CResult rr = new CResult("ParametersService.SetBoolParametersValues");
      try
      {
        // Null input does nothing and returns a result with no errors. An empty sequence still
        // reloads and saves the configuration.
        if (values != null)
        {
          // The forced reload ignores the 30-second window and runs before any value is written.
          if (rr.Check(RefreshDatabaseConfig(true)).Error) return rr;
          foreach (ParameterValue value in values)
          {
            // Each value is set without saving. The first failing write returns at once, and the
            // save below is not reached.
            if (rr.Check(SetParameterValue<bool>(false, value.Identifier, value.Value)).Error) return rr;
          }
          // A single save covers the whole batch.
          if (rr.Check(DALFInitialization.SaveDatabaseConfig()).Error) return rr;
        }
      }
      catch (Exception exp)
      {
        rr.Add(exp);
      }
      return rr;
    }
    /// <summary>
    /// Pobranie zawartości wartości bool parametrów z podziałem na grupy. Wartości odczytywane są ze świeżo wczytanej konfikuracji
    /// </summary>
    /// <param name="parameters">Definicje parametrów</param>
    /// <returns>Status operacji</returns>
    public static IResult GetAllDefinedBoolParametersWithValues(out IEnumerable<ParametersGroupData> parameters)
    {
      CResult rr = new CResult("ParametersService.GetAllDefinedBoolParametersWithValues");
      parameters = null;
      try
      {
        // The lock keeps new registrations out while the groups are enumerated. The reload also
        // runs inside the lock, so RegisterGroup and RegisterParameter wait until it finishes.
        lock (_data)
        {
          if (rr.Check(RefreshDatabaseConfig(false)).Error) return rr;
          List<ParametersGroupData> groupsData = new List<ParametersGroupData>();
          ParametersGroupData gd = null;
          // The general group (Guid.Empty) is read first so that, when present, it leads the
          // result list; the loop below skips it.
          if (rr.Check(_ReadGroupData(Guid.Empty, out gd, true)).Error) return rr;
          if (gd != null)
          {
            groupsData.Add(gd);
          }
          // The remaining groups follow in the dictionary's enumeration order. A group with no
          // registered parameters produces null and is left out.
          foreach (Guid groupId in _data.Keys)
          {
            if (groupId != Guid.Empty)
            {
              gd = null;
              if (rr.Check(_ReadGroupData(groupId, out gd, true)).Error) return rr;
              if (gd != null)
              {
                groupsData.Add(gd);
              }
            }
          }
          parameters = new List<ParametersGroupData>(groupsData);
        }
      }
      catch (Exception exp)
      {
        rr.Add(exp);
      }
      return rr;
    }
    /// <summary>
    /// Pobranie definicji bool parametrów z podziałem na grupy. Wartości pobierane są z bieżącego wczytania obszaru konfiguracyjnego
    /// </summary>
    /// <param name="parameters">Definicje parametrów</param>
    /// <returns>Status operacji</returns>
    public static IResult GetAllDefinedBoolParameters(out IEnumerable<ParametersGroupData> parameters)
    {
      CResult rr = new CResult("ParametersService.GetAllDefinedBoolParameters");
      parameters = null;
      try
      {
        lock (_data)
        {
          List<ParametersGroupData> groupsData = new List<ParametersGroupData>();
          ParametersGroupData gd = null;
          // Here readValues is false, so no configuration is accessed and every bool parameter is
          // reported with the value false.
          if (rr.Check(_ReadGroupData(Guid.Empty, out gd, false)).Error) return rr;
          if (gd != null)
          {
            groupsData.Add(gd);
          }
          foreach (Guid groupId in _data.Keys)
          {
            if (groupId != Guid.Empty)
            {
              gd = null;
              if (rr.Check(_ReadGroupData(groupId, out gd, false)).Error) return rr;
              if (gd != null)
              {
                groupsData.Add(gd);
              }
            }
          }
          parameters = new List<ParametersGroupData>(groupsData);
        }
      }
      catch (Exception exp)
      {
        rr.Add(exp);
      }
      return rr;
    }
    /// <summary>
    /// Builds one group's data from the registry and relies on the caller holding the _data lock;
    /// both callers do. The group object is created at the first parameter of any type. A group
    /// whose parameters are all non-bool therefore comes back empty rather than null, while an
    /// unknown id or an empty group gives null. Only bool definitions are added.
    /// </summary>
    private static IResult _ReadGroupData(Guid groupIdentifier, out ParametersGroupData data, bool readValues)
    {
      CResult rr = new CResult(string.Format("ReadGroupData:{0}", groupIdentifier.ToString()));
      data = null;
      try
      {
        if (_data.ContainsKey(groupIdentifier))
        {
          foreach (ParameterDefinition pd in _data[groupIdentifier].Parameter2.Values)
          {
            if (data == null) 
            {
              data = new ParametersGroupData(_data[groupIdentifier].Parameter1);
            }
            if (pd.ParameterType.Equals(typeof(bool)))
            {
              bool value = false;
              // No reload happens per parameter, because GetAllDefinedBoolParametersWithValues
              // refreshes once before its loop. A missing entity is defined with false as a side
              // effect of the read.
              if (readValues)
              {
                if (rr.Check(GetParameterValue<bool>(false, pd.Identifier, out value)).Error) return rr;
              }
              ParameterData parameter = new ParameterData(pd);
              parameter.Value.Value = value;
              data.Add(parameter);
            }
          }
        }
      }
      catch (Exception exp)
      {
        rr.Add(exp);
      }
      return rr;
    }
    /// <summary>
    /// Sprawdzenie licencji modułu
    /// </summary>
    /// <param name="module">Moduł</param>
    /// <param name="licenceCheckOnly">Sprawdzenie wyłącznie dostęp do licencji</param>
    /// <param name="checkUsersCount">Sprawdzanie limitu użytkowników</param>
    /// <param name="loggingOn">Wymagane jest obecność w systemie, kiedy uruchamiana jest procedura</param>
    /// <returns>Status operacji</returns>
    public static IResult CheckModuleLicencing(ILicenceableModule module, bool licenceCheckOnly, bool checkUsersCount, bool loggingOn)
    {
      CResult rr = new CResult("CheckModuleLicencing");
      try
      {
        // A null module counts as a check with no errors.
        if (module == null) return rr;
                
        // Online mode hands the licence state check to FOnlineLicencing and skips every
        // registered-licence check in the else branch. The user right check at the end still
        // applies.
        if (FTemporaryOnlineLicencing.Settings.Online)
        {
          if (loggingOn)
            module.ConfigurationNeeded();

          FOnlineLicencing.CheckModuleLicenceState(module.LicensingInfo.Licence, module.LicensingInfo.Name, checkUsersCount);
        }
        else
        {
          ILicence licence;
          // Offline mode looks up the registered licence by the module's licence prefix.
          if (rr.Check(FLicencing.GetRegisteredLicenceByPrefix(module.LicensingInfo.Licence, out licence)).Error) return rr;
          if (licence == null)
          {
            // When no licence is found and loggingOn is set, ConfigurationNeeded runs and the
            // lookup is repeated once. If the licence is still missing, or loggingOn is false, the
            // check fails with a missing-licence error.
            if (loggingOn)
            {
              module.ConfigurationNeeded();
              if (rr.Check(FLicencing.GetRegisteredLicenceByPrefix(module.LicensingInfo.Licence, out licence)).Error) return rr;
            }
            if (licence == null) throw new Exception(string.Format("Brak zarejestrowanej licencji '{0}'", module.LicensingInfo.Name));
          }
          else
          {
            // When the licence exists, ConfigurationNeeded still runs under loggingOn, so in
            // offline mode it is called exactly once per check.
            if (loggingOn)
              module.ConfigurationNeeded();
          }
          LicenceEventType licenceStatus;
          if (rr.Check(FLicencing.GetRegisteredModuleStatus(module.LicensingInfo.Licence, out licenceStatus)).Error) return rr;
          // The checks run in this order, and the first failing one throws; the catch turns it
          // into an error in rr. The order is: licence expired flag, operator limit exceeded (only
          // when checkUsersCount is set), hardware key access error, Expired status reported as a
          // missing licence, then a Success status on a hard-key licence that carries error text.
          if (licence.Expired) throw new Exception(string.Format("Zarejestrowana licencja '{0}' wygasła", module.LicensingInfo.Name));
          if (licenceStatus == LicenceEventType.NoOperatorsExceeded && checkUsersCount)
            throw new Exception(string.Format("Nie można używać licencji '{0}' z powodu przekroczenia liczby dopuszczalnych użytkowników: {1}", module.LicensingInfo.Name, licence.UsersLimit.ToString()));
          if (licenceStatus == LicenceEventType.HKeyAccessError)
            throw new Exception(string.Format("Odczyt aktywnej licencji '{0}' zakończył się błędem.\r\nBłąd dostępu do klucza sprzętowego podczas ładowania systemu zabezpieczeń dedykowanego dla współpracy z kluczem", module.LicensingInfo.Name));
          if (licenceStatus == LicenceEventType.Expired)
            throw new Exception(string.Format("Brak zarejestrowanej licencji '{0}'", module.LicensingInfo.Name));
          if(licenceStatus == LicenceEventType.Success && licence.HardKey && !string.IsNullOrWhiteSpace(licence.ErrorInfo))
            throw new Exception(licence.ErrorInfo);
        }
        

        // Unless licenceCheckOnly is set, the current user must also hold the right for the
        // module's operation. This runs after both the online and the offline licence checks.
        if (!licenceCheckOnly)
          if (rr.Check(SecurityManager.CheckCurrentUserOperationRight(module.ModuleRightOperation.Id)).Error) return rr;
      }
      catch (Exception exp)
      {
        rr.Add(exp);
      }
      return rr;
    }
    /// <summary>
    /// Sprawdzenie licencji funkcjonalności aplikacji
    /// </summary>
    /// <param name="functionality">Funkcjonalność</param>
    /// <param name="licenceCheckOnly">Sprawdzenie wyłącznie dostęp do licencji</param>
    /// <param name="checkUsersCount">Sprawdzanie limitu użytkowników</param>
    /// <returns>Status operacji</returns>
    public static IResult CheckFuncionalityLicencing(ApplicationFuncionality functionality, bool licenceCheckOnly, bool checkUsersCount)
    {
      CResult rr = new CResult("CheckFuncionalityLicencing");
      try
      {
        // Resolves which module provides the functionality. When there is none, the check fails
        // with a message naming the functionality in Polish, or "nierozpoznana" for any value not
        // listed below.
        ILicenceableModule desiredModule = ApplicationLineResourcesManager.GetLicenceableModuleByFunctionality(functionality);
        if (desiredModule == null)
        {
          string name = "";
          switch (functionality)
          {
            case ApplicationFuncionality.DocumentsRepository:
              name = "repozytorium dokumentów";
              break;
            case ApplicationFuncionality.ElectronicDocuments:
              name = "e-faktury";
              break;
            case ApplicationFuncionality.ElectronicTaxDeclarations:
              name = "e-deklaracje";
              break;
            default:
              name = "nierozpoznana";
              break;
          }
          throw new Exception(string.Format("Moduł wymagany dla funkcjonalności '{0}' nie został zarejestroany.", name));
        }
        // Uses the private overload, which passes loggingOn as false, so ConfigurationNeeded is
        // never called from this path.
        rr.Check(CheckModuleLicencing(desiredModule, licenceCheckOnly, checkUsersCount));
      }
      catch (Exception exp)
      {
        rr.Add(exp);
      }
      return rr;
    }

    /// <summary>
    /// Sprawdzenie licencji modułu
    /// </summary>
    /// <param name="module">Moduł</param>
    /// <param name="licenceCheckOnly">Sprawdzenie wyłącznie dostęp do licencji</param>
    /// <param name="checkUsersCount">Sprawdzanie limitu użytkowników</param>
    /// <returns>Status operacji</returns>
    private static IResult CheckModuleLicencing(ILicenceableModule module, bool licenceCheckOnly, bool checkUsersCount)
    {
      return CheckModuleLicencing(module, licenceCheckOnly, checkUsersCount, false);
    }

    /// <summary>
    /// Sprawdzenie czy dana funknjonalność jest włączona dla danego modułu
    /// </summary>
    /// <param name="moduleCode">Kod modułu</param>
    /// <param name="functionalityCode">Kod funkcjonalności</param>
    /// <returns>Czy włączona</returns>
    public static bool IsFuncionalityEnabled(string moduleCode, string functionalityCode)
    {
      // Any missing link gives false: no module licence for the code, no functionality list, or no
      // entry with that code. When several entries share a code, the first one decides.
      PrilaDex.OnlineLicencing.Interfaces.Entities.Functionality functionality = FOnlineLicencing.GetModuleLicence(moduleCode)?.Functionalities?.FirstOrDefault(f => f.Code == functionalityCode);
      return functionality?.Enabled ?? false;

    }
  }
}
