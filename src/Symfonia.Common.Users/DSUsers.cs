using System;
using System.Data;

namespace Symfonia.Common.Users
{
    /// <summary>The program's users (SSCommon.STUsers): key, Guid, login and whether the user is hidden.</summary>
    public class DSUsers : DataSet
    {
        public DSUsers()
        {
            DataSetName = nameof(DSUsers);
            Tables.Add(new UsersDataTable());
        }

        public UsersDataTable Users => (UsersDataTable)Tables["Users"];

        /// <summary>SSCommon.STUsers: the subjects' users table with whether the user is hidden.</summary>
        public class UsersDataTable : Symfonia.Common.Subjects.DSSubjects.UsersDataTable
        {
            public UsersDataTable()
            {
                HiddenColumn = Columns.Add("Hidden", typeof(bool));
            }

            public DataColumn HiddenColumn { get; }

            protected override Type GetRowType() => typeof(UsersRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new UsersRow(builder);
        }

        public class UsersRow : DataRow
        {
            internal UsersRow(DataRowBuilder builder) : base(builder) { }

            public Guid Guid => (Guid)this["Guid"];
            public string LoginName => this["LoginName"] as string;
        }
    }
}
