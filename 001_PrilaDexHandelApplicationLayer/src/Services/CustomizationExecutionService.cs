/*
 * Compiles the stored customization definitions of one kind into an assembly, keeps one instance
 * of each generated class per kind in a cache, and runs them by reflection. Execute first gets the
 * compilation description from ICustomizationDataFactory. CreateOrGet then either returns the
 * cached ExecuteData or fetches the definitions, generates code through GetCode, compiles it with
 * CompilerHelper and instantiates class i as ClassName_i. The private Execute calls the entry
 * method on every instance and combines the bool results. All cache access runs under a lock on
 * _cache, and a user logoff empties the cache and forgets the company Nip.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Platform.Scripting.Compiler.Instructions;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Views;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class CustomizationExecutionService : ICustomizationExecutionService
    {
        Lazy<IServiceFactory> _serviceFactory;
        Lazy<ICustomizationDefinitionsRepository> _customizationDefinitionsRepository;
        Lazy<ICustomizationDataFactory> _customizationDataFactory;
        Lazy<ICompanyDataService> _companyDataService;
        Lazy<CompilerHelper> _compilerHelper;
        /// <summary>
        /// Holds null for a kind that has no definitions or failed to build. Later calls then fail
        /// fast without recompiling, until Clear, ClearAll or a logoff removes the entry.
        /// </summary>
        Dictionary<CustomizationType, ExecuteData> _cache;

        private string _targetId = null;
        /// <summary>
        /// Read from company data on first use and then kept. The logoff handler resets it, so the
        /// Nip is read again after the next login.
        /// </summary>
        private string TargetId => _targetId ?? (_targetId = _companyDataService.Value.GetCompanyData().Nip);

        /// <summary>
        /// Instances and Types are parallel lists: entry i of each comes from definition i in name
        /// order.
        /// </summary>
        internal class ExecuteData
        {
            internal CompilerResult CompilerResult { get; set; }
            internal List<object> Instances { get; set; } = new List<object>();
            internal List<Type> Types { get; set; } = new List<Type>();
            internal int DefsCount { get; set; }
        }

        public CustomizationExecutionService(
             Lazy<IServiceFactory> serviceFactory,
             Lazy<ICustomizationDefinitionsRepository> customizationDefinitionsRepository,
             Lazy<ICustomizationDataFactory> customizationDataFactory,
             Lazy<ICompanyDataService> companyDataService,
             Lazy<CompilerHelper> compilerHelper, ILoginService loginService)
        {
            _serviceFactory = serviceFactory;
            _customizationDefinitionsRepository = customizationDefinitionsRepository;
            _customizationDataFactory = customizationDataFactory;
            _companyDataService = companyDataService;
            _compilerHelper = compilerHelper;

            _cache = new Dictionary<CustomizationType, ExecuteData>();

            _targetId = null;
            loginService.UserLoggedOff += (s, e) =>
            {
                ClearAll();
                _targetId = null;
            };
        }

        /// <summary>
        /// Wykonuje kod kastomizacji podanego typu/rodzaju.
        /// </summary>
        /// <param name="customizationType">Rodzaj kastomizacji.</param>
        /// <param name="parameters">Parametry wykonania kastomizacji.</param>
        /// <returns></returns>
        public object Execute(CustomizationType customizationType, params object[] parameters)
        {
            // The lock also serializes all customization runs. It is reentrant, so Clear, called
            // from the catch block in CreateOrGet, can take it again on the same thread.
            lock (_cache)
            {
                var data = _customizationDataFactory.Value.GetDefinitionData(customizationType);

                var exec = CreateOrGet(data);
                // Null means no definitions exist for this kind, either now or cached from an
                // earlier failure.
                if (exec == null)
                {
                    throw new Exception("Błąd definicji kastomizacji.");
                }

                return Execute(data, exec, parameters);
            }
        }

        /// <summary>
        /// Usuwa z cache informacje na temat kompilacji danego rodzaju kastomizacji.
        /// </summary>
        public void Clear(CustomizationType customizationType)
        {
            lock (_cache)
            {
                _cache.Remove(customizationType);
            }
        }

        /// <summary>
        /// Czyści cache.
        /// </summary>
        public void ClearAll()
        {
            lock (_cache)
            {
                _cache.Clear();
            }
        }

        private ExecuteData Create(ICustomizationData data)
        {
            // Sorting by Name fixes the index i that GetCode gives each class. The loop below
            // looks the classes up by that same index.
            var defs = _customizationDefinitionsRepository.Value.GetCustomizationDefinitions(data.DataXPath, true).
                 OrderBy(x => x.Name).ToList();
            if (!defs.Any())
            {
                return null;
            }

            // Starts true and stays true only if every definition with a DesignTargetId has a Nip
            // equal to the current company's. Definitions without a DesignTargetId do not affect
            // it.
            bool useAssembly = true;
            foreach (var definition in defs)
            {
                if (!string.IsNullOrEmpty(definition.DesignTargetId))
                {
                    useAssembly &= CustomizationDefinition.AreNipsEqual(TargetId, definition.DesignTargetId);
                }
            }

            var instructions = new CompilerInstructions()
            {
                AssemblyLocations = data.GetAssemblies(defs),
                Code = data.GetCode(defs)
            };

            var compResult1 = _compilerHelper.Value.Compile(data.DataXPath, instructions, useAssembly);
            var result = new ExecuteData()
            {
                CompilerResult = compResult1,
                DefsCount = defs.Count
            };

            for (int i = 0; i < defs.Count; i++)
            {
                var type = compResult1.Assembly.GetType(data.GetFullClassName(i));

                if (type == null)
                {
                    throw new Exception($"Klasa '{CustomizationClassesCreator.GetFullClassName(data.DataXPath)}' nie istnieje.");
                }

                // Passes the service factory to the one-argument constructor that GetCode
                // generates for each class.
                var instance = Activator.CreateInstance(type, _serviceFactory.Value);

                if (instance == null)
                {
                    throw new Exception($"Błąd tworzenia obiektu kastomizacji dla '{data.Name}'.");
                }

                result.Instances.Add(instance);
                result.Types.Add(type);
            }

            return result;
        }

        private ExecuteData CreateOrGet(ICustomizationData data)
        {
            var type = data.CustomizationType;

            try
            {
                ExecuteData result = null;
                // A cached null counts as present, so a failed kind is not rebuilt here.
                if (!_cache.ContainsKey(type))
                {
                    result = Create(data);
                    // Stored before the error check. A compilation with errors is therefore cached
                    // for a moment and then replaced by null in the catch block.
                    _cache[type] = result;

                    if (result?.CompilerResult?.HasErrors == true)
                    {
                        throw new Exception(result.CompilerResult.Error);
                    }
                }
                else
                {
                    result = _cache[type];
                }
                return result;
            }
            catch (Exception e)
            {
                // Clear removes the entry and the next line stores null, so the failure stays
                // cached. Every exception, including the missing-class errors from Create, is
                // rethrown with its full text.
                Clear(type);
                _cache[type] = null;
                throw new Exception("Błąd uruchomienia kastomizacji:" + Environment.NewLine + e.ToString());
            }
        }

        private bool Execute(ICustomizationData data, ExecuteData exec, object[] parameters)
        {
            System.Nullable<bool> result;
            try
            {
                // Seed value: true for import so results can be ANDed, false otherwise so they can
                // be ORed. For example, import instances returning true then false give false, and
                // generation instances returning false then true give true.
                result = data.CustomizationType == CustomizationType.KSeFXmlImport;
                for (int i = 0; i < exec.Instances.Count; ++i)
                {
                    switch (data.CustomizationType)
                    {
                        case CustomizationType.KSeFXmlGeneration:
                            result |= ExecuteKSeFXmlGeneration(data, exec.Instances[i], exec.Types[i], parameters);
                            break;
                        case CustomizationType.KSeFXmlImport:
                            // The compound assignment evaluates the call before combining, so
                            // every instance runs even after one of them has returned false.
                            result &= ExecuteKSeFXmlImport(data, exec.Instances[i], exec.Types[i], parameters);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown inside the invoked method reach this point wrapped in
                // TargetInvocationException and are wrapped again here. A parameters array shorter
                // than the signature also fails inside this try.
                throw new Exception("Błąd wykonania kastomizacji:" + Environment.NewLine + e.ToString());
            }
            return result.Value;
        }

        private bool ExecuteKSeFXmlGeneration(ICustomizationData data, object instance, Type type, object[] parameters)
        {
            // The method is looked up by name on every call, and the first three parameters are
            // passed in the order of the generation signature.
            var result = (bool)(type.GetMethod(data.MethodName).Invoke(instance,
                                          new object[] { parameters[0], parameters[1], parameters[2] }));
            return result;
        }

        private bool ExecuteKSeFXmlImport(ICustomizationData data, object instance, Type type, object[] parameters)
        {
            // The first six parameters are passed in the order of the import signature, so callers
            // must supply at least six.
            var result = (bool)(type.GetMethod(data.MethodName).Invoke(instance,
                                          new object[] { parameters[0], parameters[1], parameters[2], parameters[3], parameters[4], parameters[5] }));
            return result;
        }
    }
}
