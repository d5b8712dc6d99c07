using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using Symfonia.Common.Defs;

namespace Symfonia.Common.Application
{
    /// <summary>The stages of the application's life, in order.</summary>
    public enum ApplicationState
    {
        Stopped = 0,
        Started = 1,
        ACCEPT_MODULES = 2,
        AppRunning = 3,
        Runned = 4,
        FirmLoggedIn = 5
    }

    /// <summary>What the application is: its main module and version.</summary>
    public class CApplicationInfo
    {
        /// <summary>The code of the main module ("MainModuleCode" setting).</summary>
        public string MainModuleCode { get; set; } = ConfigurationManager.AppSettings["MainModuleCode"] ?? string.Empty;

        public Version ApplicationVersion { get; set; } =
            (Assembly.GetEntryAssembly() ?? typeof(CApplicationInfo).Assembly).GetName().Version;
    }

    /// <summary>The application instance: its state, and the firm (company) it works in.</summary>
    public static class FApplication
    {
        private static ApplicationState _state = ApplicationState.Stopped;

        public static CApplicationInfo Info { get; } = new CApplicationInfo();

        public static ApplicationState State => _state;

        /// <summary>The product line's name ("ProductBusinessLine" setting).</summary>
        public static string ProductBusinessLine => ConfigurationManager.AppSettings["ProductBusinessLine"] ?? string.Empty;

        public static string ConfigBusinessLine => FConfig.ConfigBusinessLine;

        /// <summary>Raised when the instance has entered its working state (modules accepted).</summary>
        public static event ResultEventHandler<EventArgs> EnteredInstance;
        public static event ResultEventHandler<EventArgs> FirmLoggedOn;
        public static event ResultEventHandler<EventArgs> FirmLoggedOff;
        public static event ResultEventHandler<EventArgs> ExitingInstance;

        /// <summary>The application takes its modules: those that need the instance wait for it (EnteredInstance).</summary>
        public static void AcceptModules() => _state = ApplicationState.ACCEPT_MODULES;

        public static IResult EnterInstance()
        {
            var result = new CResult("FApplication.EnterInstance");
            _state = ApplicationState.ACCEPT_MODULES;
            result.Add(ResultEvents.Raise(EnteredInstance, null, EventArgs.Empty, "FApplication.EnteredInstance"));
            if (result.Success) _state = ApplicationState.Runned;
            return result;
        }

        public static IResult FirmLogOn()
        {
            var result = new CResult("FApplication.FirmLogOn");
            if (_state < ApplicationState.Runned) return result.Add(new InvalidOperationException("Aplikacja nie została uruchomiona."));
            _state = ApplicationState.FirmLoggedIn;
            result.Add(ResultEvents.Raise(FirmLoggedOn, null, EventArgs.Empty, "FApplication.FirmLoggedOn"));
            return result;
        }

        public static IResult FirmLogOff()
        {
            var result = new CResult("FApplication.FirmLogOff");
            if (_state != ApplicationState.FirmLoggedIn) return result;
            _state = ApplicationState.Runned;
            result.Add(ResultEvents.Raise(FirmLoggedOff, null, EventArgs.Empty, "FApplication.FirmLoggedOff"));
            return result;
        }

        public static IResult ExitInstance()
        {
            var result = new CResult("FApplication.ExitInstance");
            result.Add(FirmLogOff());
            result.Add(ResultEvents.Raise(ExitingInstance, null, EventArgs.Empty, "FApplication.ExitingInstance"));
            _state = ApplicationState.Stopped;
            return result;
        }
    }

    /// <summary>A module the application loads: an assembly, and whether it must load.</summary>
    public interface IModuleToLoad
    {
        AssemblyName AssemblyName { get; }
        bool Required { get; }
    }

    public class CModuleToLoad : IModuleToLoad
    {
        public CModuleToLoad(AssemblyName assemblyName, bool required)
        {
            AssemblyName = assemblyName;
            Required = required;
        }

        public AssemblyName AssemblyName { get; }
        public bool Required { get; }
    }

    /// <summary>Tells a module whether it runs in the administration application (which has no licences to check).</summary>
    public interface ILicencesAdminApp
    {
        bool IsAdministrationApp { get; }
    }

    /// <summary>The modules of the application.</summary>
    public static class FModules
    {
        /// <summary>The core modules, listed in the "CoreModules" setting (assembly names separated by ';').</summary>
        public static IResult GetCoreCMNModulesToLoad(out IList<IModuleToLoad> modules)
        {
            var result = new CResult("FModules.GetCoreCMNModulesToLoad");
            modules = (ConfigurationManager.AppSettings["CoreModules"] ?? string.Empty)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(n => (IModuleToLoad)new CModuleToLoad(new AssemblyName(n.Trim()), true)).ToList();
            return result;
        }

        private static IModule[] _loaded;

        /// <summary>The modules of the core: each type implementing <see cref="IModule"/> in the assemblies of
        /// <see cref="GetCoreCMNModulesToLoad"/>, created once. A required assembly that fails to load is an error.</summary>
        public static IResult GetModules(out IModule[] modules)
        {
            var result = new CResult("FModules.GetModules");
            if (_loaded == null)
            {
                var loaded = new List<IModule>();
                result.Add(GetCoreCMNModulesToLoad(out IList<IModuleToLoad> toLoad));
                foreach (IModuleToLoad module in toLoad)
                {
                    Assembly assembly;
                    try { assembly = Assembly.Load(module.AssemblyName); }
                    catch (Exception ex)
                    {
                        if (module.Required) result.Add(ex);
                        continue;
                    }
                    loaded.AddRange(assembly.GetTypes()
                        .Where(t => typeof(IModule).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                        .Select(t => (IModule)Activator.CreateInstance(t)));
                }
                if (result.Success) _loaded = loaded.ToArray();
                modules = loaded.ToArray();
                return result;
            }
            modules = _loaded;
            return result;
        }
    }

    /// <summary>The settings of online licensing.</summary>
    public class OnlineLicencingSettings
    {
        /// <summary>Whether licences are checked online ("OnlineLicencing" setting); off unless set.</summary>
        public bool Online => bool.TryParse(ConfigurationManager.AppSettings["OnlineLicencing"], out bool on) && on;
    }

    public static class FTemporaryOnlineLicencing
    {
        public static OnlineLicencingSettings Settings { get; } = new OnlineLicencingSettings();
    }
}
