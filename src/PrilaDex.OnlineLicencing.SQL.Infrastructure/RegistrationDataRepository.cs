using System;
using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using Symfonia.Common.DAL;

namespace PrilaDex.OnlineLicencing.SQL.Infrastructure
{
    /// <summary>
    /// The licence registration data kept in the company database (SSCommon.STConfigData, through
    /// FConfigDB): the last one registered and the one in preparation; null where none is kept.
    /// </summary>
    public class RegistrationDataRepository : IRegistrationDataRepository
    {
        public const string RegistrationDataKey = "OnlineLicencing.RegistrationData";
        public const string RegistrationDataTempKey = "OnlineLicencing.RegistrationDataTemp";

        public RegistrationData GetRegistrationData() => Load(RegistrationDataKey);

        public RegistrationData GetRegistrationDataTemp() => Load(RegistrationDataTempKey);

        private static RegistrationData Load(string key)
        {
            var result = FConfigDB.LoadData(key, out object value);
            if (!result.Success)
                throw new InvalidOperationException(result.ToString());
            return value as RegistrationData;
        }
    }
}
