/*
 * Controls an external administration process for one product line. It finds the process's
 * executable, starts it with command-line arguments, and hands it work as tasks. SendTask
 * registers each task with the task service and can poll until a handler on a static completion
 * event stores a matching result in CompletedTasks. Company conversion, admin account creation and
 * the company queries are all built on SendTask, and they read typed results back from the stored
 * completion data. Joined-company lists are kept in an in-memory cache keyed by region name plus a
 * server/database/company signature. Dispose performs a hard stop.
 */
using PrilaDex.Accountancies.ComponentERP.Implementations;
using Accountancies.ApplicationServices.ApplicationModulesInfo;
using Accountancies.BusinessServices.DTO;
using Accountancies.BusinessServices.Enums;
using Accountancies.Interfaces.ApplicationModules;
using Accountancies.Interfaces.Services;
using AccountanciesWebServiceERP;
using Accountancies.Companies.Interfaces.Services;
using Microsoft.Practices.Prism.Logging;
using PrilaDex.Accountancies.ComponentERP.Data;
using PrilaDex.Common.Interfaces.Cryptography;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;
namespace Accountancies.ApplicationServices.Services
{
  public class AdministrationModuleService : IAdministrationModuleService, IDisposable
  {
    /// <summary>
    /// Receives the tasks built by SendTask and returns their ids.
    /// </summary>
    private ITaskServiceERP TaskService;
    /// <summary>
    /// Used only to locate the administration executable for the product line.
    /// </summary>
    private IApplicationModuleService ApplicationModuleService;
    private ILoggerFacade LoggerFacade;
    private ISymmetricCryptographyService CryptoService;
    /// <summary>
    /// Backing field for Cache. The getter creates it lazily, and assigning null drops it, so the
    /// next read starts with an empty cache.
    /// </summary>
    private ObjectCache cache;
    /// <summary>
    /// Stores the dependencies and the product line, then calls Clear so the task lists exist
    /// before any task is sent or any completion arrives.
    /// </summary>
    public AdministrationModuleService(
      ITaskServiceERP taskService,
      IApplicationModuleService applicationModuleService,
      ILoggerFacade loggerFacade,
      ISymmetricCryptographyService cryptoService,
      ModuleProductLineEnum productLine)
    {
      this.TaskService = taskService;
      this.ApplicationModuleService = applicationModuleService;
      this.LoggerFacade = loggerFacade;
      this.CryptoService = cryptoService;
      this.ProductLine = productLine;
      this.Clear();
    }
    /// <summary>
    /// Resets per-run state: empty task lists, no process, a default ModuleId and no cache. The
    /// constructor calls it first, and StopProcess calls it after every stop.
    /// </summary>
    private void Clear()
    {
      this.Tasks = new List<TaskERP>();
      this.CompletedTasks = new List<Tuple<TaskERP, SetCompletedTaskRequest>>();
      this.AdministrationService = (Process) null;
      this.ModuleId = new Guid();
      this.Cache = (ObjectCache) null;
    }
    /// <summary>
    /// Tasks sent by this instance. The completion handler ignores any result whose task Id matches
    /// none of these.
    /// </summary>
    private List<TaskERP> Tasks { get; set; }
    /// <summary>
    /// Completion results paired with their request. Both the handler that adds to this list and
    /// the code that reads it lock the list itself.
    /// </summary>
    private List<Tuple<TaskERP, SetCompletedTaskRequest>> CompletedTasks { get; set; }
    /// <summary>
    /// Looks up the stored completion for task.Id and casts its payload to T. It returns default(T)
    /// when the task is null, has no stored completion, or the completion has no data; a payload of
    /// another type makes the cast throw.
    /// </summary>
    private T GetCompletedTaskData<T>(TaskERP task)
    {
      T completedTaskData = default (T);
      if (task != null)
      {
        Tuple<TaskERP, SetCompletedTaskRequest> completedTask = this.GetCompletedTask(task.Id);
        if (completedTask != null && completedTask.Item2 != null && completedTask.Item2.Data != null)
          return (T) completedTask.Item2.Data.GetObject();
      }
      return completedTaskData;
    }
    /// <summary>
    /// Returns the first stored completion whose task Id equals taskId, or null.
    /// </summary>
    private Tuple<TaskERP, SetCompletedTaskRequest> GetCompletedTask(
      int taskId)
    {
      lock (this.CompletedTasks)
        return this.CompletedTasks.FirstOrDefault<Tuple<TaskERP, SetCompletedTaskRequest>>((Func<Tuple<TaskERP, SetCompletedTaskRequest>, bool>) (i => i.Item1.Id == taskId));
    }
    /// <summary>
    /// Polls every 100 ms for a completion of taskId. The loop ends early when the process is no
    /// longer running, or when waitingInterval is positive and has elapsed. A zero or negative
    /// interval waits for as long as the process runs; callers pass -1 for that. For example, with
    /// 1000 the loop gives up after roughly ten polls.
    /// </summary>
    private TaskERP WaitForCompleted(int taskId, int waitingInterval)
    {
      DateTime now = DateTime.Now;
      Tuple<TaskERP, SetCompletedTaskRequest> completedTask;
      for (completedTask = (Tuple<TaskERP, SetCompletedTaskRequest>) null; completedTask == null; completedTask = this.GetCompletedTask(taskId))
      {
        // The sleep comes before the first lookup, so even a completion that is already stored is
        // seen only after at least 100 ms.
        Thread.Sleep(100);
        if (this.IsStarted)
        {
          if (waitingInterval > 0 && (DateTime.Now - now).TotalMilliseconds > (double) waitingInterval)
            break;
        }
        else
          break;
      }
      // Logs the elapsed time and the outcome. A missing completion and any status other than
      // Completed are both reported with the error wording.
      string str = string.Format("Przetwarzanie zadania {0} zakończyło się w {1} w czasie {2} milisekund.", (object) taskId, completedTask == null || completedTask.Item1.Status != TaskStatusEnum.Completed ? (object) "błędem" : (object) "prawidłowo", (object) (DateTime.Now - now).TotalMilliseconds);
      this.LoggerFacade.Log(str, Category.Info, Priority.Low);
      // Only a timeout with a positive interval throws here. If the loop ended because the process
      // stopped and the interval was not positive, control falls through and null is returned.
      if (completedTask == null && waitingInterval > 0)
      {
        string message = "Zlecona operacja nie została wykonana.\r\nSerwis administracyjny nie odpowiada.";
        this.LoggerFacade.Log(message, Category.Exception, Priority.High);
        throw new Exception(message);
      }
      // An Error status throws, and the completion's status message is appended when one is
      // present. Any other status returns the task.
      if (completedTask != null && completedTask.Item1.Status == TaskStatusEnum.Error)
      {
        string message = "Zlecona operacja nie została wykonana.";
        if (completedTask.Item2 != null && !string.IsNullOrEmpty(completedTask.Item2.Status.Message))
          message = message + "\r\n" + completedTask.Item2.Status.Message;
        this.LoggerFacade.Log(message, Category.Exception, Priority.High);
        throw new Exception(message);
      }
      return completedTask != null ? completedTask.Item1 : (TaskERP) null;
    }
    /// <summary>
    /// Makes sure the process is running, builds a task stamped with the current ModuleId and the
    /// data in compressed form, lists it in Tasks and submits it. A negative id from the service
    /// throws. A waitForComplete of 0 returns the task object at once. Any other value waits
    /// through WaitForCompleted, where a negative value means no time limit.
    /// </summary>
    private TaskERP SendTask(
      TaskTypes taskType,
      StringData data,
      int waitForComplete)
    {
      // Initialize(false) starts the process, without an Initialize task, only if no process is
      // running from the same path. When StartProcess itself sends the Initialize task, this call
      // returns early because the process has just started.
      this.Initialize(false);
      TaskERP task = new TaskERP()
      {
        AccId = AccountanciesWebServiceERP.AccServiceERP.ApiSecret,
        ModuleId = this.ModuleId,
        CompanyName = string.Empty,
        UserName = string.Empty,
        Password = string.Empty,
        IntegratedSecurity = false,
        TaskType = taskType,
        Status = TaskStatusEnum.Creating,
        StartData = data != null ? data.CompressData : string.Empty,
        ResultData = string.Empty
      };
      // The task is listed before it is submitted, so a completion for it is not discarded by the
      // handler's Tasks check.
      this.Tasks.Add(task);
      int id = this.TaskService.AddTask(task);
      if (id < 0)
      {
        string message = "Błąd tworzenia zadania.";
        this.LoggerFacade.Log(message, Category.Exception, Priority.High);
        throw new Exception(message);
      }
      // Returns the task object itself, not a completion.
      return waitForComplete != 0 ? this.WaitForCompleted(id, waitForComplete) : task;
    }
    /// <summary>
    /// The event is static, so every subscribed instance receives every completion. This handler
    /// keeps only those whose task Id matches a task this instance sent, and ignores null events.
    /// </summary>
    private void AccServiceERP_CompletedTaskEventHandler(
      object sender,
      Tuple<TaskERP, SetCompletedTaskRequest> e)
    {
      if (e == null || e.Item1 == null || !this.Tasks.Any<TaskERP>((Func<TaskERP, bool>) (i => i.Id == e.Item1.Id)))
        return;
      lock (this.CompletedTasks)
        this.CompletedTasks.Add(e);
    }
    private Guid ModuleId { get; set; }
    /// <summary>
    /// True while a process object exists and has not exited. Any exception from reading HasExited
    /// counts as not started.
    /// </summary>
    private bool IsStarted
    {
      get
      {
        if (this.AdministrationService == null)
          return false;
        try
        {
          return !this.AdministrationService.HasExited;
        }
        catch
        {
          return false;
        }
      }
    }
    private ApplicationModuleDto ApplicationModuleDto { get; set; }
    private Process AdministrationService { get; set; }
    /// <summary>
    /// Replaces any earlier process with a new run. It subscribes the completion handler, assigns a
    /// fresh ModuleId, and launches the executable with ApiSecret, the module id, the product line
    /// code and a hide flag as arguments. The working directory is the executable's folder.
    /// </summary>
    private void StartProcess(ApplicationModuleDto applicationModuleDto, bool initialize)
    {
      // StopProcess unsubscribes the handler and calls Clear. That is why the subscription and the
      // new ModuleId have to come after it.
      this.StopProcess(false);
      AccountanciesWebServiceERP.AccServiceERP.CompletedTaskEventHandler += new EventHandler<Tuple<TaskERP, SetCompletedTaskRequest>>(this.AccServiceERP_CompletedTaskEventHandler);
      this.ApplicationModuleDto = applicationModuleDto;
      // A new Guid for each launch. SendTask stamps it on every task, which ties each task to this
      // run of the process.
      this.ModuleId = Guid.NewGuid();
      CommandLineParameters commandLineParameters = new CommandLineParameters((string[]) null);
      commandLineParameters.Set("acc", AccountanciesWebServiceERP.AccServiceERP.ApiSecret.ToString());
      commandLineParameters.Set("moduleid", this.ModuleId.ToString());
      commandLineParameters.Set("modulecode", this.ProductLine.ToString());
      commandLineParameters.Set("hide", "true");
      this.AdministrationService = new Process()
      {
        StartInfo = {
          FileName = applicationModuleDto.Path,
          Arguments = commandLineParameters.ToString(),
          WorkingDirectory = Path.GetDirectoryName(applicationModuleDto.Path),
          ErrorDialog = false,
          UseShellExecute = false
        },
        EnableRaisingEvents = true
      };
      // A false return from Start is turned into an exception. Start failures are logged as
      // warnings and rethrown.
      try
      {
        if (!this.AdministrationService.Start())
          throw new Exception(string.Format("Proces {0} nie został prawidłowo uruchomiony", (object) applicationModuleDto.ExeFileName));
      }
      catch (Exception ex)
      {
        this.LoggerFacade.Log(ex.ToString(), Category.Warn, Priority.Low);
        throw ex;
      }
      // When initialize is set, an Initialize task is sent without waiting. IsInitialized later
      // reads its stored result.
      if (!initialize)
        return;
      this.SendTask(TaskTypes.Initialize, (StringData) null, 0);
    }
    /// <summary>
    /// Unsubscribes the handler, asks a running process to exit unless hardReset is set, kills the
    /// process either way, disposes the Process object and resets all state.
    /// </summary>
    private void StopProcess(bool hardReset)
    {
      AccountanciesWebServiceERP.AccServiceERP.CompletedTaskEventHandler -= new EventHandler<Tuple<TaskERP, SetCompletedTaskRequest>>(this.AccServiceERP_CompletedTaskEventHandler);
      // The using statement disposes whichever Process the property held on entry, and it also
      // accepts null.
      using (this.AdministrationService)
      {
        if (this.AdministrationService != null)
        {
          // The Exit task waits at most 1000 ms.
          if (!hardReset && this.IsStarted)
            this.SendTask(TaskTypes.Exit, (StringData) null, 1000);
          try
          {
            // Kill runs even after an Exit task has been sent. Any exception from it is swallowed.
            this.AdministrationService.Kill();
          }
          catch
          {
          }
        }
        // Clear runs even when there was no process, so the task lists and the cache are reset on
        // every stop.
        this.Clear();
      }
    }
    /// <summary>
    /// Lazily creates a MemoryCache named after the product line. Setting null discards every
    /// entry, because the next read builds a new cache.
    /// </summary>
    private ObjectCache Cache
    {
      get
      {
        if (this.cache == null)
          this.cache = (ObjectCache) new MemoryCache(this.ProductLine.ToString(), (NameValueCollection) null);
        return this.cache;
      }
      set
      {
        this.cache = value;
      }
    }
    /// <summary>
    /// Tries the regions in order and returns the first hit, checking region plus signature before
    /// the bare region name. For example, the regions {"GetJoinedCompaniesEx",
    /// "GetJoinedCompanies"} try the Ex entries first, so an extended list can answer a plain
    /// request.
    /// </summary>
    private List<JoinedCompanyInfo> GetCacheValue(
      string signature,
      string[] cacheRegions)
    {
      object obj = (object) null;
      foreach (string cacheRegion in cacheRegions)
      {
        obj = this.Cache.Get(cacheRegion + signature);
        if (obj != null)
          break;
        obj = this.Cache.Get(cacheRegion);
        if (obj != null)
          break;
      }
      // A hit that is not a List<JoinedCompanyInfo> yields null.
      return !(obj is List<JoinedCompanyInfo>) ? (List<JoinedCompanyInfo>) null : obj as List<JoinedCompanyInfo>;
    }
    /// <summary>
    /// Removes the signature entry from every given region, then stores the value only under the
    /// first region, using a default CacheItemPolicy. cacheRegions must not be empty, because index
    /// 0 is read.
    /// </summary>
    private void SetCacheValue(string signature, string[] cacheRegions, object value)
    {
      foreach (string cacheRegion in cacheRegions)
        this.Cache.Remove(cacheRegion + signature);
      this.Cache.Set(cacheRegions[0] + signature, value, new CacheItemPolicy());
    }
    /// <summary>
    /// A hard stop: no Exit task is sent, and the process is killed directly.
    /// </summary>
    public void Dispose()
    {
      this.StopProcess(true);
    }
    public ModuleProductLineEnum ProductLine { get; private set; }
    /// <summary>
    /// Maps the product line to the one company type sent with JoinedCompanies requests. Any other
    /// product line gives an empty string.
    /// </summary>
    private string CommonDatabaseType => this.ProductLine == ModuleProductLineEnum.Evnedor ? "SageSymfoniaERP" : (this.ProductLine == ModuleProductLineEnum.Symfonia3 ? "Sage50c" : (this.ProductLine == ModuleProductLineEnum.Kip ? "SageKiP" : string.Empty));
    /// <summary>
    /// True only if the process is running and the newest stored Initialize-or-Exit completion is
    /// an Initialize with status Completed. The sequence is reversed so the loop reads just the
    /// newest one. An Exit completion, or no such completion at all, gives false.
    /// </summary>
    public bool IsInitialized
    {
      get
      {
        if (!this.IsStarted)
          return false;
        lock (this.CompletedTasks)
        {
          foreach (TaskERP taskErp in this.CompletedTasks.Select<Tuple<TaskERP, SetCompletedTaskRequest>, TaskERP>((Func<Tuple<TaskERP, SetCompletedTaskRequest>, TaskERP>) (i => i.Item1)).Where<TaskERP>((Func<TaskERP, bool>) (i => i.TaskType == TaskTypes.Exit || i.TaskType == TaskTypes.Initialize)).Reverse<TaskERP>())
          {
            if (taskErp.TaskType == TaskTypes.Exit)
              return false;
            return taskErp.Status == TaskStatusEnum.Completed;
          }
          return false;
        }
      }
    }
    /// <summary>
    /// Takes the first administration service found for the product line; if there is none, or its
    /// path is empty, it logs and throws. A process already running from the same path, compared
    /// case-insensitively, is reused. Otherwise a new process is started, with an Initialize task
    /// only when fullInitialize is true.
    /// </summary>
    public void Initialize(bool fullInitialize)
    {
      ApplicationModuleDto applicationModuleDto = ((IEnumerable<KeyValuePair<string, ApplicationModuleDto>>) this.ApplicationModuleService.ScanForAdministrationService(this.ProductLine)).Select<KeyValuePair<string, ApplicationModuleDto>, ApplicationModuleDto>((Func<KeyValuePair<string, ApplicationModuleDto>, ApplicationModuleDto>) (i => i.Value)).FirstOrDefault<ApplicationModuleDto>();
      if (applicationModuleDto == null || string.IsNullOrEmpty(applicationModuleDto.Path))
      {
        string str = string.Format("Serwis administracyjny dla '{0}' nie jest zainstalowany.", (object) ProductLineEnumHelper.GetDescription((Enum) this.ProductLine));
        this.LoggerFacade.Log(str, Category.Info, Priority.Low);
        throw new Exception(str);
      }
      // IsStarted is checked first, so ApplicationModuleDto is read only after a process has been
      // launched.
      if (this.IsStarted && string.Equals(applicationModuleDto.Path, this.ApplicationModuleDto.Path, StringComparison.CurrentCultureIgnoreCase))
        return;
      this.StartProcess(applicationModuleDto, fullInitialize);
    }
    /// <summary>
    /// Sends the connection parameters and waits without a time limit. Failures surface as
    /// exceptions from WaitForCompleted, and no result data is read.
    /// </summary>
    public void ConvertCompany(IAdministrationParameters parameters)
    {
      this.SendTask(TaskTypes.ConvertCompanyDataBase, new StringData((object) new AdministrationResponseParameter()
      {
        ServerName = parameters.Server,
        DatabaseName = parameters.Database,
        Login = parameters.Login,
        Password = parameters.Password,
        Integrated = parameters.Integrated
      }), -1);
    }
    /// <summary>
    /// Same request shape and unlimited wait as ConvertCompany, but with the CreateAccAdminUser
    /// task type.
    /// </summary>
    public void CreateAccAdminAcount(IAdministrationParameters parameters)
    {
      this.SendTask(TaskTypes.CreateAccAdminUser, new StringData((object) new AdministrationResponseParameter()
      {
        ServerName = parameters.Server,
        DatabaseName = parameters.Database,
        Login = parameters.Login,
        Password = parameters.Password,
        Integrated = parameters.Integrated
      }), -1);
    }
    /// <summary>
    /// Requests extended company data without entering the company, waits without a limit, and
    /// copies the result fields to the out parameters. A null result logs and throws; this includes
    /// a wait that ended because the process stopped, since a null task yields no data.
    /// </summary>
    private void GetInfo(
      IAdministrationParameters parameters,
      out string userName,
      out string userPassword,
      out bool userIntegrated,
      out string saUserName,
      out string saUserPassword,
      out bool saUserIntegrated,
      out string name,
      out string shortcut,
      out string nip,
      out string systemVersion)
    {
      TaskERP task = this.SendTask(TaskTypes.CompanyResponse, new StringData((object) new CompanyResponseParameter()
      {
        ServerName = parameters.Server,
        DatabaseName = parameters.Database,
        CompanyName = parameters.Company,
        GetExtendedCompanyData = true,
        TryEnterCompany = false
      }), -1);
      CompanyInfoResponseResult completedTaskData = this.GetCompletedTaskData<CompanyInfoResponseResult>(task);
      if (completedTaskData == null)
      {
        string message = "Pobieranie informacji o firmie zakończyło się błędem.\r\nNieprawidłowy format danych wyjściowych.";
        this.LoggerFacade.Log(message, Category.Exception, Priority.High);
        throw new Exception(message);
      }
      name = completedTaskData.Name;
      shortcut = completedTaskData.Shortcut;
      nip = completedTaskData.NIP;
      systemVersion = completedTaskData.SystemVersion;
      userName = completedTaskData.UserName;
      userPassword = completedTaskData.UserPassword;
      userIntegrated = completedTaskData.UserIntegrated;
      saUserName = completedTaskData.SAUserName;
      saUserPassword = completedTaskData.SAUserPassword;
      saUserIntegrated = completedTaskData.SAUserIntegrated;
    }
    /// <summary>
    /// Sends the same request as GetInfo and also returns the enabled-module list and
    /// Divided2Database from the result.
    /// </summary>
    private void GetInfoExt(
      IAdministrationParameters parameters,
      out string userName,
      out string userPassword,
      out bool userIntegrated,
      out string saUserName,
      out string saUserPassword,
      out bool saUserIntegrated,
      out string name,
      out string shortcut,
      out string nip,
      out string systemVersion,
      out string divided2Database,
      out EnabledModuleReminder[] enabledModules)
    {
      TaskERP task = this.SendTask(TaskTypes.CompanyResponse, new StringData((object) new CompanyResponseParameter()
      {
        ServerName = parameters.Server,
        DatabaseName = parameters.Database,
        CompanyName = parameters.Company,
        GetExtendedCompanyData = true,
        TryEnterCompany = false
      }), -1);
      CompanyInfoResponseResult completedTaskData = this.GetCompletedTaskData<CompanyInfoResponseResult>(task);
      if (completedTaskData == null)
      {
        string message = "Pobieranie informacji o firmie zakończyło się błędem.\r\nNieprawidłowy format danych wyjściowych.";
        this.LoggerFacade.Log(message, Category.Exception, Priority.High);
        throw new Exception(message);
      }
      name = completedTaskData.Name;
      shortcut = completedTaskData.Shortcut;
      nip = completedTaskData.NIP;
      systemVersion = completedTaskData.SystemVersion;
      userName = completedTaskData.UserName;
      userPassword = completedTaskData.UserPassword;
      userIntegrated = completedTaskData.UserIntegrated;
      saUserName = completedTaskData.SAUserName;
      saUserPassword = completedTaskData.SAUserPassword;
      saUserIntegrated = completedTaskData.SAUserIntegrated;
      enabledModules = completedTaskData.EnabledModules;
      divided2Database = completedTaskData.Divided2Database;
    }
    /// <summary>
    /// Calls GetInfo and keeps only the name, shortcut, NIP and system version; the credential
    /// outputs are discarded.
    /// </summary>
    public void GetCompanyInfo(
      IAdministrationParameters parameters,
      out string name,
      out string shortcut,
      out string nip,
      out string systemVersion)
    {
      string userName;
      string userPassword;
      bool userIntegrated;
      string saUserName;
      string saUserPassword;
      bool saUserIntegrated;
      this.GetInfo(parameters, out userName, out userPassword, out userIntegrated, out saUserName, out saUserPassword, out saUserIntegrated, out name, out shortcut, out nip, out systemVersion);
    }
    /// <summary>
    /// The counterpart built on GetInfoExt, which also returns Divided2Database and the enabled
    /// modules.
    /// </summary>
    public void GetCompanyInfoExt(
      IAdministrationParameters parameters,
      out string name,
      out string shortcut,
      out string nip,
      out string systemVersion,
      out string divided2Database,
      out EnabledModuleReminder[] enabledModules)
    {
      string userName;
      string userPassword;
      bool userIntegrated;
      string saUserName;
      string saUserPassword;
      bool saUserIntegrated;
      this.GetInfoExt(parameters, out userName, out userPassword, out userIntegrated, out saUserName, out saUserPassword, out saUserIntegrated, out name, out shortcut, out nip, out systemVersion, out divided2Database, out enabledModules);
    }
    /// <summary>
    /// Calls GetInfo and keeps only the user and SA credential fields; the company identity fields
    /// are discarded.
    /// </summary>
    public void GetDatabaseInfo(
      IAdministrationParameters parameters,
      out string userName,
      out string userPassword,
      out bool userIntegrated,
      out string saUserName,
      out string saUserPassword,
      out bool saUserIntegrated)
    {
      string name;
      string shortcut;
      string nip;
      string systemVersion;
      this.GetInfo(parameters, out userName, out userPassword, out userIntegrated, out saUserName, out saUserPassword, out saUserIntegrated, out name, out shortcut, out nip, out systemVersion);
    }
    /// <summary>
    /// Serves the list from the cache unless tryEnterCompany is set. Otherwise, or on a cache miss,
    /// it asks the process and caches the answer. An extended request reads only the Ex region,
    /// while a plain request accepts either region.
    /// </summary>
    public void GetJoinedCompanies(
      IAdministrationParameters parameters,
      bool getExtendedCompanyData,
      bool tryEnterCompany,
      out List<JoinedCompanyInfo> joinedCompanies,
      bool clearCache)
    {
      // The signature joins server, database and company with no separators. For example, server
      // S1, database Db and an empty company give "S1Db".
      string signature = string.Format("{0}{1}{2}", (object) parameters.Server, (object) parameters.Database, (object) parameters.Company);
      // clearCache drops the whole cache, not only this signature.
      if (clearCache)
        this.Cache = (ObjectCache) null;
      if (!tryEnterCompany)
      {
        joinedCompanies = this.GetCacheValue(signature, getExtendedCompanyData ? new string[1]
        {
          "GetJoinedCompaniesEx"
        } : new string[2]
        {
          "GetJoinedCompaniesEx",
          "GetJoinedCompanies"
        });
        // Narrows a cached list to entries that match each non-blank parameter, compared
        // case-insensitively. A blank parameter matches everything.
        if (joinedCompanies != null)
          joinedCompanies = joinedCompanies.Where<JoinedCompanyInfo>((Func<JoinedCompanyInfo, bool>) (x => (string.IsNullOrWhiteSpace(parameters.Server) || string.Compare(parameters.Server, x.ServerName, true) == 0) && (string.IsNullOrWhiteSpace(parameters.Database) || string.Compare(parameters.Database, x.DatabaseName, true) == 0) && (string.IsNullOrWhiteSpace(parameters.Company) || string.Compare(parameters.Company, x.CompanyName, true) == 0))).ToList<JoinedCompanyInfo>();
        // Only a non-empty filtered list is returned from the cache; an empty one falls through to
        // a fresh request.
        if (joinedCompanies != null && joinedCompanies.Count > 0)
          return;
      }
      // Asks only for companies of CommonDatabaseType, and waits without a time limit.
      TaskERP task = this.SendTask(TaskTypes.JoinedCompanies, new StringData((object) new CompanyResponseParameter()
      {
        ServerName = parameters.Server,
        DatabaseName = parameters.Database,
        CompanyName = parameters.Company,
        SupportedCompanyTypes = new List<string>()
        {
          this.CommonDatabaseType
        },
        GetExtendedCompanyData = getExtendedCompanyData,
        TryEnterCompany = tryEnterCompany
      }), -1);
      // A null result, including one caused by a wait that ended when the process stopped, logs
      // and throws.
      JoinedCompaniesResponseResult completedTaskData = this.GetCompletedTaskData<JoinedCompaniesResponseResult>(task);
      if (completedTaskData == null)
      {
        string message = "Pobieranie listy firm zakończyło się błędem.\r\nNieprawidłowy format danych wyjściowych.";
        this.LoggerFacade.Log(message, Category.Exception, Priority.High);
        throw new Exception(message);
      }
      joinedCompanies = completedTaskData.JoinedCompanies;
      // A null list is returned as it is and is not cached, so the next call asks the process
      // again.
      if (joinedCompanies == null)
        return;
      // Extended results clear this signature in both regions and are stored under Ex, where plain
      // requests can also find them. Plain results are stored in the plain region only.
      this.SetCacheValue(signature, getExtendedCompanyData ? new string[2]
      {
        "GetJoinedCompaniesEx",
        "GetJoinedCompanies"
      } : new string[1]{ "GetJoinedCompanies" }, (object) joinedCompanies);
    }
    /// <summary>
    /// The parameters are ignored; the whole cache is dropped.
    /// </summary>
    public void RemoveInformationFromCache(IAdministrationParameters parameters)
    {
      this.Cache = (ObjectCache) null;
    }
  }
}
