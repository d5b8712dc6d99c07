using System;
using System.Data;

namespace Symfonia.Common.Subjects
{
    /// <summary>The subjects' tables (persons, users and their binding, employees, contractors) as data tables, for the
    /// conditions, joins and columns of requests on them.</summary>
    public class DSSubjects : DataSet
    {
        public DSSubjects()
        {
            DataSetName = nameof(DSSubjects);
            Tables.Add(new PersonsDataTable());
            Tables.Add(new UsersDataTable());
            Tables.Add(new PersonUsersDataTable());
            Tables.Add(new EmployeesDataTable());
            Tables.Add(new ContractorsDataTable());
        }

        /// <summary>SSCommon.STPersons; the first and second identifying numbers are the PESEL and the NIP.</summary>
        public class PersonsDataTable : DataTable
        {
            public PersonsDataTable() : base("Persons")
            {
                ExtendedProperties["DbName"] = "SSCommon.STPersons";
                IdColumn = Columns.Add("Id", typeof(int));
                GuidColumn = Columns.Add("Guid", typeof(Guid));
                FirstnameColumn = Columns.Add("Firstname", typeof(string));
                SurnameColumn = Columns.Add("Surname", typeof(string));
                DualStringIdent1Column = Columns.Add("Pesel", typeof(string));
                DualStringIdent2Column = Columns.Add("Nip", typeof(string));
                BirthDateColumn = Columns.Add("BirthDate", typeof(DateTime));
            }

            public DataColumn IdColumn { get; }
            public DataColumn GuidColumn { get; }
            public DataColumn FirstnameColumn { get; }
            public DataColumn SurnameColumn { get; }
            public DataColumn DualStringIdent1Column { get; }
            public DataColumn DualStringIdent2Column { get; }
            public DataColumn BirthDateColumn { get; }
        }

        /// <summary>SSCommon.STUsers.</summary>
        public class UsersDataTable : DataTable
        {
            public UsersDataTable() : base("Users")
            {
                ExtendedProperties["DbName"] = "SSCommon.STUsers";
                IdColumn = Columns.Add("Id", typeof(int));
                GuidColumn = Columns.Add("Guid", typeof(Guid));
                LoginNameColumn = Columns.Add("LoginName", typeof(string));
            }

            public DataColumn IdColumn { get; }
            public DataColumn GuidColumn { get; }
            public DataColumn LoginNameColumn { get; }
        }

        /// <summary>The persons bound to users (SSCommon.STPersonUsers, over the persons' user binding).</summary>
        public class PersonUsersDataTable : DataTable
        {
            public PersonUsersDataTable() : base("PersonUsers")
            {
                ExtendedProperties["DbName"] = "SSCommon.STPersonUsers";
                PersonIdColumn = Columns.Add("PersonId", typeof(int));
                UserGuidColumn = Columns.Add("UserGuid", typeof(Guid));
            }

            public DataColumn PersonIdColumn { get; }
            public DataColumn UserGuidColumn { get; }
        }

        /// <summary>SSCommon.STEmployees.</summary>
        public class EmployeesDataTable : DataTable
        {
            public EmployeesDataTable() : base("Employees")
            {
                ExtendedProperties["DbName"] = "SSCommon.STEmployees";
                IdColumn = Columns.Add("Id", typeof(int));
                GuidColumn = Columns.Add("Guid", typeof(Guid));
            }

            public DataColumn IdColumn { get; }
            public DataColumn GuidColumn { get; }
        }

        /// <summary>SSCommon.STContractors.</summary>
        public class ContractorsDataTable : DataTable
        {
            public ContractorsDataTable() : base("Contractors")
            {
                ExtendedProperties["DbName"] = "SSCommon.STContractors";
                IdColumn = Columns.Add("Id", typeof(int));
                ShortcutColumn = Columns.Add("Shortcut", typeof(string));
            }

            public DataColumn IdColumn { get; }
            public DataColumn ShortcutColumn { get; }
        }
    }
}
