/*
 * Exposes user layout settings through the generic data operations interface by delegating to
 * ICommonLayoutSettingsService. Read and Update are accepted for any data path; DataXPaths is
 * published but not consulted here. Both operations pull App, SettingKey, SettingName and LastUsed
 * from equality filters in the operation parameters. Read then picks one of three lookups and maps
 * each returned setting onto a UserSettingsElement. Update saves the element from the operation
 * data after applying filter overrides and a default name. Exceptions inside either operation
 * become error results rather than propagating.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Metadata;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Filtering;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.XmlTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using static PrilaDex.Common.Business.ApplicationLayer.Server.UserSettings.Const.UserSettingsConst;

namespace PrilaDex.Common.Business.ApplicationLayer.Server.UserSettings.Services
{
    public class UserSettingsDataOperationsService : IDataOperationsService
    {
        private readonly ICommonLayoutSettingsService commonLayoutSettingsService;

        public UserSettingsDataOperationsService(ICommonLayoutSettingsService commonLayoutSettingsService)
        {
            this.commonLayoutSettingsService = commonLayoutSettingsService;
        }

        /// <summary>
        /// The data path is not inspected, so Read and Update report true for every path, and every
        /// other operation gets the error result.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case BuildInOperationNames.Read:
                case BuildInOperationNames.Update:
                    return new OperationResult(operationArgs, true);
            }

            return this.ExecuteOperationNotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case BuildInOperationNames.Read:
                    return this.ExecuteRead(operationArgs);
                case BuildInOperationNames.Update:
                    return this.ExecuteUpdate(operationArgs);
            }

            return this.ExecuteOperationNotImplemented(operationArgs);
        }

        /// <summary>
        /// Returns the same Read and Update pair for any path, under the BuildIn and Crud
        /// categories.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var operationCategories = new string[] { BuildInOperationCategoryNames.BuildIn, BuildInOperationCategoryNames.Crud };
            return new List<DataOperation>
            {
                new DataOperation(dataXPath, BuildInOperationNames.Read, operationCategories),
                new DataOperation(dataXPath, BuildInOperationNames.Update, operationCategories),
            };
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public static IList<string> DataXPaths
        {
            get
            {
                // A new array is built on each access, and the methods of this class never use it.
                return new string[] { "UserSettings".JoinWithRoot(), "UserSettingsElement".JoinWithRoot() };
            }
        }

        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        /// <summary>
        /// Turns the filters into a field-to-value map. Only filters with a non-empty value that
        /// parse as a simple equality are kept. For example, a filter comparing SettingKey equal to
        /// "grid" yields args["SettingKey"] = "grid". When a field appears twice, the later filter
        /// wins.
        /// </summary>
        private Dictionary<string, string> GetParameters(ExecuteOperationArgs operationArgs)
        {
            var args = new Dictionary<string, string>();
            Filter[] filters = operationArgs.GetParam(ODataParams.Filters, (Filter[])null);
            if (filters != null && filters.Length != 0)
            {
                foreach (Filter filter in filters.Where(x => !string.IsNullOrEmpty(x.Value)))
                {
                    var odataExpr = default(ODataExpression);
                    if (ODataParseHelper.TryParseSimpleComparisonExpression(filter.Value, out odataExpr, ODataOperators.Equal))
                    {
                        // When the parsed field is null, the dictionary indexer throws.
                        // ExecuteRead and ExecuteUpdate catch that and return it as an error
                        // result.
                        var field = odataExpr.Field?.Value;
                        args[field] = odataExpr.Value;
                    }
                }
            }
            return args;
        }

        /// <summary>
        /// Returns predefined settings first, followed by the user's own settings for the same app
        /// and key. Select is deferred, so the elements are built when the result data is
        /// enumerated.
        /// </summary>
        private OperationResult ExecuteRead(ExecuteOperationArgs operationArgs, string app, string settingKey)
        {
            var predefinedSettings = this.commonLayoutSettingsService.ReadPredefineLayoutSettings(app, settingKey);
            var userSettings = this.commonLayoutSettingsService.ReadLayoutSettings(app, settingKey);
            return new OperationResult(operationArgs, predefinedSettings.Concat(userSettings).Select(x => new UserSettingsElement
            {
                Id = x.Id,
                App = x.App,
                UserId = x.UserId,
                SettingKey = x.SettingKey,
                SettingName = x.SettingName,
                LastUsed = x.LastUsed,
                Irremovable = x.Irremovable,
                Value = x.Value
            }));
        }

        private OperationResult ExecuteRead(ExecuteOperationArgs operationArgs, string app, string settingKey, string settingName)
        {
            var result = this.commonLayoutSettingsService.ReadLayoutSetting(app, settingKey, settingName);
            // A missing setting yields a result without data rather than an error.
            if (result == null)
            {
                return new OperationResult(operationArgs);
            }
            return new OperationResult(operationArgs, new UserSettingsElement
            {
                Id = result.Id,
                App = result.App,
                UserId = result.UserId,
                SettingKey = result.SettingKey,
                SettingName = result.SettingName,
                LastUsed = result.LastUsed,
                Irremovable = result.Irremovable,
                Value = result.Value
            });
        }

        /// <summary>
        /// Looks a setting up by its last-used flag instead of by name, and maps it the same way as
        /// the name lookup.
        /// </summary>
        private OperationResult ExecuteRead(ExecuteOperationArgs operationArgs, string app, string settingKey, bool lastUsed)
        {
            var result = this.commonLayoutSettingsService.ReadLayoutSetting(app, settingKey, lastUsed);
            if (result == null)
            {
                return new OperationResult(operationArgs);
            }
            return new OperationResult(operationArgs, new UserSettingsElement
            {
                Id = result.Id,
                App = result.App,
                UserId = result.UserId,
                SettingKey = result.SettingKey,
                SettingName = result.SettingName,
                LastUsed = result.LastUsed,
                Irremovable = result.Irremovable,
                Value = result.Value
            });
        }

        private OperationResult ExecuteRead(ExecuteOperationArgs operationArgs)
        {
            try
            {
                var parameters = GetParameters(operationArgs);
                // An absent parameter becomes an empty string, which the checks below treat as not
                // given.
                var app = parameters.ContainsKey(AppParamName) ? parameters[AppParamName] : string.Empty;
                var settingKey = parameters.ContainsKey(SettingKeyParam) ? parameters[SettingKeyParam] : string.Empty;
                var settingName = parameters.ContainsKey(SettingNameParamName) ? parameters[SettingNameParamName] : string.Empty;
                var lastUsed = parameters.ContainsKey(LastUsedParamName) ? parameters[LastUsedParamName] : string.Empty;
                // Precedence is: App and SettingKey are required, then SettingName, then LastUsed,
                // then the full list. For example, with App=a, SettingKey=k, LastUsed=true and no
                // SettingName, the last-used lookup runs.
                if (string.IsNullOrEmpty(app) || string.IsNullOrEmpty(settingKey))
                {
                    return new OperationResult(operationArgs, false);
                }
                else if (!string.IsNullOrEmpty(settingName))
                {
                    return this.ExecuteRead(operationArgs, app, settingKey, settingName);
                }
                else if (!string.IsNullOrEmpty(lastUsed))
                {
                    // XmlConvert accepts only XML boolean text such as "true", "false", "1" or
                    // "0". Anything else throws FormatException, which the catch below turns into
                    // an error result.
                    return this.ExecuteRead(operationArgs, app, settingKey, XmlConvert.ToBoolean(lastUsed));
                }
                else
                {
                    return this.ExecuteRead(operationArgs, app, settingKey);
                }
            }
            catch (Exception exc)
            {
                return new OperationResult(operationArgs, exc.Message, MessageSeverity.Error);
            }
        }

        private OperationResult ExecuteUpdate(ExecuteOperationArgs operationArgs)
        {
            try
            {
                // Data that is not a UserSettingsElement gives a false result and saves nothing.
                var settings = operationArgs.Data as UserSettingsElement;
                if (settings == null)
                {
                    return new OperationResult(operationArgs, false);
                }
                var parameters = GetParameters(operationArgs);
                var app = parameters.ContainsKey(AppParamName) ? parameters[AppParamName] : string.Empty;
                var settingKey = parameters.ContainsKey(SettingKeyParam) ? parameters[SettingKeyParam] : string.Empty;
                // App and SettingKey taken from the filters override whatever the element carries.
                // Empty filter values leave the element unchanged.
                if (!string.IsNullOrEmpty(app))
                {
                    settings.App = app;
                }
                if (!string.IsNullOrEmpty(settingKey))
                {
                    settings.SettingKey = settingKey;
                }
                if (string.IsNullOrEmpty(settings.SettingName))
                {
                    settings.SettingName = DefaultLayoutName;
                }
                // The saved record always has LastUsed set to true, and the element's Id, LastUsed
                // and Irremovable are not passed on. Irremovable is true only for the default
                // layout name, compared ignoring case, so "podstawowy układ kolumn" counts as
                // well.
                this.commonLayoutSettingsService.SaveLayoutSetting(new CommonUserSetting
                {
                    App = settings.App,
                    UserId = settings.UserId,
                    SettingKey = settings.SettingKey,
                    SettingName = settings.SettingName,
                    LastUsed = true,
                    Irremovable = settings.SettingName.Equals(DefaultLayoutName, StringComparison.InvariantCultureIgnoreCase),
                    Value = settings.Value
                });
                // Returns true once SaveLayoutSetting has finished. Anything it throws is reported
                // through the catch below instead.
                return new OperationResult(operationArgs, true);
            }
            catch (Exception exc)
            {
                return new OperationResult(operationArgs, exc.Message, MessageSeverity.Error);
            }
        }
    }
}
