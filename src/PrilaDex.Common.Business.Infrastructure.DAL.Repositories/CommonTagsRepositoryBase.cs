using System.Collections.Generic;
using System.Linq;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;

namespace PrilaDex.Common.Business.Infrastructure.DAL.Repositories
{
    /// <summary>
    /// Common tag logic: writes a tag into the tag column of the owner's table and tells the program
    /// that those records changed. The derived class supplies the database the SQL runs in.
    /// </summary>
    public abstract class CommonTagsRepositoryBase<T>
    {
        protected readonly ICachedTagsRepository _tagRepository;
        protected readonly IBasUpdateSubscription _basUpdate;
        protected readonly string _owner;
        protected readonly string _schema;
        protected readonly string _tableName;
        protected readonly string _column;

        protected CommonTagsRepositoryBase(
            ICachedTagsRepository tagRepository,
            IBasUpdateSubscription basUpdate,
            string owner,
            string schema,
            string tableName,
            string column)
        {
            _tagRepository = tagRepository;
            _basUpdate = basUpdate;
            _owner = owner;
            _schema = schema;
            _tableName = tableName;
            _column = column;
        }

        /// <summary>
        /// Sets the tag on every record of the given ids at once.
        /// </summary>
        public void SetTags(IEnumerable<int> ids, string tag)
        {
            var recordIds = ids.ToList();
            if (recordIds.Count == 0)
            {
                return;
            }

            var idParams = string.Join(", ", recordIds.Select((id, i) => "@p" + (i + 1)));
            var sqlParams = new object[] { tag }.Concat(recordIds.Cast<object>()).ToArray();
            ExecuteSQL($"UPDATE [{_schema}].[{_tableName}] SET [{_column}] = @p0 WHERE id IN ({idParams})", sqlParams);
            _basUpdate.Publish(_tableName, recordIds, OperationType.Update);
        }

        protected abstract void ExecuteSQL(string command, object[] sqlParams = null);
    }
}
