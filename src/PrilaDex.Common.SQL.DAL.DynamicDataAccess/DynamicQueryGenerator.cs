/*
 * Gives a query over a table whose columns are known only at run time. For each schema, table and
 * field list it emits a row class with one property per field and an Entity Framework model
 * mapping that class to the table, caching both for the process. Each call opens a new DbContext
 * on that model. Without an ids filter it returns the untracked set, which is queried on the
 * server; with one it runs a raw SELECT at once and returns the rows in memory.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace PrilaDex.Common.SQL.DAL.DynamicDataAccess
{
    /// <summary>
    /// Builds for each table and field list a row class (emitted once) and an Entity Framework model
    /// that maps it to the table; the query is the table's set, read by the server, in the company
    /// database of ConnectionStringSupplier. With an ids query the rows are those whose Id it selects.
    /// </summary>
    public class DynamicQueryGenerator : IDynamicQueryGenerator
    {
        /// <summary>
        /// Every emitted row type goes into this one run-only module for the process; EmitRowType
        /// locks on it while defining a type.
        /// </summary>
        private static readonly ModuleBuilder module = AssemblyBuilder
            .DefineDynamicAssembly(new AssemblyName("PrilaDex.DynamicRows"), AssemblyBuilderAccess.Run)
            .DefineDynamicModule("PrilaDex.DynamicRows");

        private static readonly ConcurrentDictionary<string, Tuple<Type, DbCompiledModel>> models =
            new ConcurrentDictionary<string, Tuple<Type, DbCompiledModel>>();

        public IQueryable GenerateQuery(string schemaName, string tableName, IList<IDynamicPropertyData> fields, string idsFilterQuery)
        {
            // For schema dbo, table Orders and fields Id Int32 and Name String the key is
            // "dbo.Orders:Id System.Int32,Name System.String"; the same fields in another order
            // give another key, and so another row type and model.
            string key = schemaName + "." + tableName + ":" + string.Join(",", fields.Select(f => f.FieldName + " " + f.FieldType.FullName));
            var model = models.GetOrAdd(key, _ => BuildModel(schemaName, tableName, fields));
            var context = new DbContext(ConnectionStringSupplier.ConnectionString, model.Item2);

            if (string.IsNullOrEmpty(idsFilterQuery))
            {
                return context.Set(model.Item1).AsNoTracking();
            }

            string table = string.IsNullOrEmpty(schemaName) ? $"[{tableName}]" : $"[{schemaName}].[{tableName}]";
            string columns = string.Join(", ", fields.Select(f => $"[{f.FieldName}]"));
            var rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(model.Item1));
            // The rows are read here, before returning, so later LINQ operators on the result run
            // in memory rather than on the server.
            foreach (object row in context.Database.SqlQuery(model.Item1, $"SELECT {columns} FROM {table} WHERE [Id] IN ({idsFilterQuery})"))
            {
                rows.Add(row);
            }

            return rows.AsQueryable();
        }

        private static Tuple<Type, DbCompiledModel> BuildModel(string schemaName, string tableName, IList<IDynamicPropertyData> fields)
        {
            Type rowType = EmitRowType(tableName, fields);

            var builder = new DbModelBuilder();
            // Entity<T> is generic, so for a type known only at run time it is reached by
            // reflection; ToTable(name, schema) then maps the row type to the table.
            object entity = typeof(DbModelBuilder).GetMethod(nameof(DbModelBuilder.Entity)).MakeGenericMethod(rowType).Invoke(builder, null);
            entity.GetType().GetMethod("ToTable", new[] { typeof(string), typeof(string) }).Invoke(entity, new object[] { tableName, schemaName });

            // The model is built once for the SqlClient provider with manifest token "2008" and
            // compiled, so each DbContext made from it skips model building.
            var model = builder.Build(new DbProviderInfo("System.Data.SqlClient", "2008")).Compile();
            return Tuple.Create(rowType, model);
        }

        /// <summary>A public class with a read-write property for each field (Id, by convention, is the key).</summary>
        private static Type EmitRowType(string tableName, IList<IDynamicPropertyData> fields)
        {
            lock (module)
            {
                // The random suffix makes each type name unique, so one table seen with two field
                // lists gets two distinct classes in the shared module.
                TypeBuilder type = module.DefineType(tableName + "_" + Guid.NewGuid().ToString("N"), TypeAttributes.Public | TypeAttributes.Class);
                foreach (var field in fields)
                {
                    FieldBuilder store = type.DefineField("_" + field.FieldName, field.FieldType, FieldAttributes.Private);
                    PropertyBuilder property = type.DefineProperty(field.FieldName, PropertyAttributes.None, field.FieldType, null);
                    const MethodAttributes accessor = MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig | MethodAttributes.Virtual;

                    MethodBuilder getter = type.DefineMethod("get_" + field.FieldName, accessor, field.FieldType, Type.EmptyTypes);
                    ILGenerator il = getter.GetILGenerator();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldfld, store);
                    il.Emit(OpCodes.Ret);

                    MethodBuilder setter = type.DefineMethod("set_" + field.FieldName, accessor, null, new[] { field.FieldType });
                    il = setter.GetILGenerator();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldarg_1);
                    il.Emit(OpCodes.Stfld, store);
                    il.Emit(OpCodes.Ret);

                    property.SetGetMethod(getter);
                    property.SetSetMethod(setter);
                }

                return type.CreateType();
            }
        }
    }
}
