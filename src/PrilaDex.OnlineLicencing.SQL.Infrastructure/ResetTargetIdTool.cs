using System;
using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;
using Symfonia.Common.DAL;

namespace PrilaDex.OnlineLicencing.SQL.Infrastructure
{
    /// <summary>
    /// Gives the installation a new licence target id, kept in the company database
    /// (SSCommon.STConfigData, through FConfigDB).
    /// </summary>
    public class ResetTargetIdTool : IResetTargetIdTool
    {
        public const string TargetIdKey = "OnlineLicencing.TargetId";

        public void ResetTargetId()
        {
            Verify(FConfigDB.LoadData(TargetIdKey, out object current));
            Verify(FConfigDB.SaveData(TargetIdKey, Guid.NewGuid().ToString(), current == null));
        }

        private static void Verify(Symfonia.Common.Defs.IResult result)
        {
            if (!result.Success)
                throw new InvalidOperationException(result.ToString());
        }
    }
}
