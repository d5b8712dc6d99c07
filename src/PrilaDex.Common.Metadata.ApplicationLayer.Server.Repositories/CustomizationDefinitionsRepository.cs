/*
 * Reads the customization definitions of one data path from the company database, each with its
 * named functions. DALSql.Ensure runs first with the schema script, keyed by this class's full
 * name. The definitions are then selected by path in Id order. A second query per definition loads
 * that definition's functions sorted by name and attaches them before the list is returned.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Repositories;
using Symfonia.Common.DAL;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories
{
    /// <summary>
    /// The programmatic customizations of the company database (written by the customization designer, not in the first
    /// commit): their definitions by data path and their functions, HM.CustomizationDefinitions and
    /// HM.CustomizationFunctions, created when missing (no file of the first commit names the store).
    /// </summary>
    public class CustomizationDefinitionsRepository : ICustomizationDefinitionsRepository
    {
        public IList<CustomizationDefinition> GetCustomizationDefinitions(string dataXPath, bool onlyActive)
        {
            // The script creates the HM schema and each table only when it is absent, so it can
            // run against a database that already has them. The functions table's key
            // (DefinitionId, Name) keeps function names unique within one definition.
            DALSql.Ensure(typeof(CustomizationDefinitionsRepository).FullName,
                "IF SCHEMA_ID('HM') IS NULL EXEC('CREATE SCHEMA HM');" +
                "IF OBJECT_ID('HM.CustomizationDefinitions') IS NULL CREATE TABLE HM.CustomizationDefinitions (Id int IDENTITY PRIMARY KEY," +
                " Name nvarchar(200) NOT NULL, DataXPath nvarchar(400) NOT NULL, IsActive bit NOT NULL DEFAULT 1, DesignTargetId nvarchar(200) NULL," +
                " UsingsCode nvarchar(max) NULL, SharedCode nvarchar(max) NULL);" +
                "IF OBJECT_ID('HM.CustomizationFunctions') IS NULL CREATE TABLE HM.CustomizationFunctions (DefinitionId int NOT NULL," +
                " Name nvarchar(200) NOT NULL, Code nvarchar(max) NULL, PRIMARY KEY (DefinitionId, Name))");
            // When @p1 is 0 (onlyActive false), the IsActive filter drops out and every definition
            // of the path is returned. When it is 1, only rows with IsActive = 1 are returned. A
            // null path is queried as an empty string.
            var definitions = DALSql.Query("SELECT Id, Name, DataXPath, IsActive, DesignTargetId, UsingsCode, SharedCode FROM HM.CustomizationDefinitions" +
                " WHERE DataXPath = @p0 AND (@p1 = 0 OR IsActive = 1) ORDER BY Id", r => new CustomizationDefinition
                {
                    Id = (int)r["Id"],
                    Name = r["Name"] as string,
                    DataXPath = r["DataXPath"] as string,
                    IsActive = (bool)r["IsActive"],
                    DesignTargetId = r["DesignTargetId"] as string,
                    UsingsCode = r["UsingsCode"] as string,
                    SharedCode = r["SharedCode"] as string
                }, dataXPath ?? string.Empty, onlyActive);
            // One extra query runs per definition, and it fills the same objects that are returned
            // below.
            foreach (var definition in definitions)
                definition.Functions = DALSql.Query("SELECT Name, Code FROM HM.CustomizationFunctions WHERE DefinitionId = @p0 ORDER BY Name",
                    r => new CustomizationFunction { Name = r["Name"] as string, Code = r["Code"] as string }, definition.Id).ToList();
            return definitions;
        }
    }
}
