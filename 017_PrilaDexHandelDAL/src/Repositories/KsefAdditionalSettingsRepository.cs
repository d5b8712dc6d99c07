/*
 * Reads and updates the additional KSeF settings stored per setting type. It also asks a database
 * function for the schema variant of a document, falling back to 3 when the answer is unusable or
 * the call fails.
 */
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Entity;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using Symfonia.Common.Utils;
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.XPath;


namespace PrilaDex.Handel.Dal.Repositories
{
    public class KsefAdditionalSettingsRepository : IKsefAdditionalSettingsRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public KsefAdditionalSettingsRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public KsefAdditionalSetting GetBySettingType(KsefAdditionalSettingsEnum ksefAdditionalSettingsEnum)
        {
            using (var context = _tradeDbContextFactory.Create())
            {

                // Returns the first setting whose stored short type equals the enum value, or null
                // when there is none.
                return context.KsefAdditionalSettings.FirstOrDefault(k => k.SettingType == (short)ksefAdditionalSettingsEnum);
            }
        }

        public void Update(KsefAdditionalSetting setting)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                // The row is loaded by key. When no row has that Id, nothing is saved and no error
                // is raised.
                var current = context.KsefAdditionalSettings.Find(setting.Id);
                if (current != null)
                {
                    current.SettingType = setting.SettingType;
                    current.SettingSelector = setting.SettingSelector;
                    current.SettingUserValue = setting.SettingUserValue;
                    current.SettingUserValue2 = setting.SettingUserValue2;
                    current.SettingBoolUserValue = setting.SettingBoolUserValue;
                    current.CustomStringUserValue = setting.CustomStringUserValue;
                    current.CustomStringUserValue2 = setting.CustomStringUserValue2;
                    current.SettingDateTimeUserValue = setting.SettingDateTimeUserValue;
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// The function's result is returned only when it is above 1. A result of 0 or 1, or any
        /// exception, including one from Single finding no row, yields 3. For example, 2 returns 2
        /// and 1 returns 3.
        /// </summary>
        public int GetSchemaVariant(int documentId)
        {
            try
            {
                using (var context = _tradeDbContextFactory.Create())
                {
                    var sql = "select [HM].[fnKSeFSchemaVariant](@documentId)";
                    var result = context.Database.SqlQuery<short>(sql,
                        new SqlParameter("documentId", documentId)).Single();
                    if (result > 1)
                    {
                        return result;
                    }
                }
            }
            catch (Exception)
            {
            }

            return 3;
        }
    }
}
