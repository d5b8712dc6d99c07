/*
 * Holds a short document type code together with the id of a user.
 */
namespace Contacts.Module.Sources
{
    using PrilaDex.Common.SQL.DAL;
    using PrilaDex.App.Interfaces.DynamicDataAccess;
    using System;
	using PrilaDex.App.Interfaces.Repositories;

    public class DocType
    {
        public short Type { get; set; }
        public int UserId { get; set; }
    }
}
