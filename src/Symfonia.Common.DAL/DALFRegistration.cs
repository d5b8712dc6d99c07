/*
 * For every table of a typed DataSet, one T-SQL batch is built and run through DALSql.Execute. The
 * batch creates the table's schema and the table when they are absent, and adds each column the
 * table lacks. Afterwards, when asked, a foreign key is added for each relation of the data set.
 * Column text comes from ColumnDefinition, which maps the .NET type through SqlTypes and adds
 * identity and nullability. The first failing statement stops the loop, and its exception goes
 * into the returned CResult rather than being thrown. Tables handled before the failure stay
 * created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Symfonia.Common.Defs;

namespace Symfonia.Common.DAL
{
    /// <summary>Registers a module's typed data sets as entities of the company database: their tables and columns are
    /// created where missing.</summary>
    public static class DALFRegistration
    {
        /// <summary>
        /// Foreign keys are included by default.
        /// </summary>
        public static IResult RegisterEntitiesDefault(DataSet dataSet) => RegisterEntitiesDefault(dataSet, true);

        /// <summary>Creates each table of the data set that the database lacks and adds the columns a table lacks; with
        /// <paramref name="withRelations"/> also the foreign keys of the data set's relations.</summary>
        public static IResult RegisterEntitiesDefault(DataSet dataSet, bool withRelations)
        {
            var result = new CResult("DALFRegistration.RegisterEntitiesDefault");
            try
            {
                foreach (DataTable table in dataSet.Tables)
                {
                    string name = DALMaker.TableName(table);
                    // The bracket-free, quote-doubled form fits inside the string literals given
                    // to SCHEMA_ID, OBJECT_ID and COL_LENGTH, while the bracketed name stays the
                    // identifier; e.g. "[Fk].[Doc]" gives the literal "Fk.Doc" and parts ["Fk",
                    // "Doc"].
                    string literal = name.Replace("[", string.Empty).Replace("]", string.Empty).Replace("'", "''");
                    string[] parts = literal.Split('.');
                    // A schema check is added only for a dotted name; CREATE SCHEMA sits inside
                    // EXEC because it must be the only statement in its batch.
                    string sql = parts.Length > 1 ? "IF SCHEMA_ID('" + parts[0] + "') IS NULL EXEC('CREATE SCHEMA [" + parts[0] + "]');" : string.Empty;
                    sql += "IF OBJECT_ID('" + literal + "') IS NULL CREATE TABLE " + name + " (" + string.Join(", ", table.Columns.Cast<DataColumn>().Select(c => ColumnDefinition(table, c))) +
                           (table.PrimaryKey.Length > 0 ? ", PRIMARY KEY (" + string.Join(", ", table.PrimaryKey.Select(c => "[" + c.ColumnName + "]")) + ")" : string.Empty) + ");";
                    // On a freshly created table every COL_LENGTH check finds its column, so these
                    // ALTERs add only columns missing from a table that already existed.
                    foreach (DataColumn c in table.Columns)
                        sql += "IF COL_LENGTH('" + literal + "', '" + c.ColumnName.Replace("'", "''") + "') IS NULL ALTER TABLE " + name + " ADD " + ColumnDefinition(table, c) + ";";
                    DALSql.Execute(sql);
                }
                if (withRelations)
                    foreach (DataRelation relation in dataSet.Relations)
                    {
                        string child = DALMaker.TableName(relation.ChildTable);
                        // The constraint name is "FK_" plus the relation name; when an object of
                        // that name exists, the relation is skipped.
                        string fk = "FK_" + relation.RelationName.Replace("'", "''");
                        DALSql.Execute("IF OBJECT_ID('" + fk + "') IS NULL ALTER TABLE " + child + " ADD CONSTRAINT [" + fk + "] FOREIGN KEY (" +
                            string.Join(", ", relation.ChildColumns.Select(c => "[" + c.ColumnName + "]")) + ") REFERENCES " + DALMaker.TableName(relation.ParentTable) + " (" +
                            string.Join(", ", relation.ParentColumns.Select(c => "[" + c.ColumnName + "]")) + ")");
                    }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Primary-key columns are always NOT NULL, even when the DataColumn allows DBNull.
        /// </summary>
        private static string ColumnDefinition(DataTable table, DataColumn c)
        {
            string sql = "[" + c.ColumnName + "] " + SqlType(c);
            // Seed and step are raised to at least 1, so the DataColumn defaults (seed 0, step 1)
            // give IDENTITY(1, 1) and a seed of -1 becomes 1.
            if (c.AutoIncrement) sql += " IDENTITY(" + Math.Max(1, c.AutoIncrementSeed) + ", " + Math.Max(1, c.AutoIncrementStep) + ")";
            return sql + (c.AllowDBNull && !table.PrimaryKey.Contains(c) ? " NULL" : " NOT NULL");
        }

        /// <summary>
        /// Types not listed here, such as string, fall through to nvarchar in SqlType.
        /// </summary>
        private static readonly Dictionary<Type, string> SqlTypes = new Dictionary<Type, string>
        {
            { typeof(int), "int" }, { typeof(long), "bigint" }, { typeof(short), "smallint" }, { typeof(byte), "tinyint" },
            { typeof(bool), "bit" }, { typeof(decimal), "decimal(19, 4)" }, { typeof(double), "float" }, { typeof(float), "real" },
            { typeof(DateTime), "datetime" }, { typeof(Guid), "uniqueidentifier" }, { typeof(byte[]), "varbinary(max)" }
        };

        private static string SqlType(DataColumn c)
        {
            if (SqlTypes.TryGetValue(c.DataType, out string type)) return type;
            // MaxLength 50 gives nvarchar(50); the DataColumn default of -1 (no limit) and any
            // length above 4000, the largest sized nvarchar, give nvarchar(max).
            return c.MaxLength > 0 && c.MaxLength <= 4000 ? "nvarchar(" + c.MaxLength + ")" : "nvarchar(max)";
        }
    }
}
