/*
 * Maps a Tables value to the SQL table name that stores its rows. ZK is stored in the DK table and
 * ZW in the ZO table.
 */
using System;
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.Interfaces.Extensions
{
    public static class TablesExtensions
    {
        public static string GetSqlTableName(this Tables documentTypeId) 
        {
            switch (documentTypeId)
            {
                case Tables.ZK:
                    return nameof(Tables.DK);

                case Tables.ZW:
                    return nameof(Tables.ZO);

                default:
                    // Every other value uses its own enum name, and Enum.GetName returns null for
                    // a value that Tables does not define.
                    return Enum.GetName(typeof(Tables), documentTypeId);
            }
        }
    }
}
