/*
 * Creates the SSCommon schema and the user, password, operation, role and session tables whenever
 * they are missing, as one batch passed to DALSql.Ensure under the key Symfonia.Common.Users.
 * Every statement is guarded by an IF ... IS NULL test, so the batch can be run repeatedly, and
 * the ActiveFrom, ActiveTo and Guid columns are added by ALTER when an existing STUsers table
 * lacks them. FUsers calls Ensure before each action.
 */
using Symfonia.Common.DAL;

namespace Symfonia.Common.Users
{
    /// <summary>The tables of users' passwords, operations, grants, roles and sessions, created when missing.</summary>
    internal static class Schema
    {
        /// <summary>
        /// CREATE SCHEMA is wrapped in EXEC because it must be alone in its batch; the NOT NULL
        /// Guid column with a NEWID default also fills existing rows. No foreign keys are declared,
        /// so removing a user has to clear its dependent tables itself.
        /// </summary>
        internal static void Ensure() => DALSql.Ensure("Symfonia.Common.Users",
            "IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
            "IF OBJECT_ID('SSCommon.STUsers') IS NULL CREATE TABLE SSCommon.STUsers (Id int IDENTITY PRIMARY KEY, LoginName nvarchar(128) NOT NULL UNIQUE," +
            " Description nvarchar(400) NULL, Disabled bit NOT NULL DEFAULT 0, Hidden bit NOT NULL DEFAULT 0, UserType int NOT NULL DEFAULT 0);" +
            "IF COL_LENGTH('SSCommon.STUsers', 'ActiveFrom') IS NULL ALTER TABLE SSCommon.STUsers ADD ActiveFrom datetime NULL, ActiveTo datetime NULL;" +
            "IF COL_LENGTH('SSCommon.STUsers', 'Guid') IS NULL ALTER TABLE SSCommon.STUsers ADD Guid uniqueidentifier NOT NULL DEFAULT NEWID();" +
            "IF OBJECT_ID('SSCommon.STUserPasswords') IS NULL CREATE TABLE SSCommon.STUserPasswords (UserId int PRIMARY KEY, Salt varbinary(16) NOT NULL, Hash varbinary(32) NOT NULL);" +
            "IF OBJECT_ID('SSCommon.STOperations') IS NULL CREATE TABLE SSCommon.STOperations (Id int IDENTITY PRIMARY KEY, Guid uniqueidentifier NOT NULL," +
            " Shortcut nvarchar(200) NOT NULL UNIQUE, Name nvarchar(400) NULL, Description nvarchar(1000) NULL, ElementKindId int NOT NULL);" +
            "IF OBJECT_ID('SSCommon.STUserOperations') IS NULL CREATE TABLE SSCommon.STUserOperations (UserId int NOT NULL, OperationId int NOT NULL, PRIMARY KEY (UserId, OperationId));" +
            "IF OBJECT_ID('SSCommon.STUserRoles') IS NULL CREATE TABLE SSCommon.STUserRoles (RoleGuid uniqueidentifier NOT NULL, UserId int NOT NULL, PRIMARY KEY (RoleGuid, UserId));" +
            "IF OBJECT_ID('SSCommon.STSecuredElementKinds') IS NULL CREATE TABLE SSCommon.STSecuredElementKinds (ElementKindId int PRIMARY KEY, ESetName nvarchar(200) NULL);" +
            "IF OBJECT_ID('SSCommon.STLoggedOnUsers') IS NULL CREATE TABLE SSCommon.STLoggedOnUsers (UserId int NOT NULL, Host nvarchar(128) NOT NULL, LoggedOn datetime NOT NULL)");
    }
}
