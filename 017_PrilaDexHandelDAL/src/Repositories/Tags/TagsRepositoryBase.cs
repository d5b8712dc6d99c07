/*
 * Adapts CommonTagsRepositoryBase to the trade database. The owner, schema, table and column go to
 * the common base, and any SQL the base asks to run is executed here on a TradeDbContext created
 * by the factory.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Business.Infrastructure.DAL.Repositories;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;

namespace PrilaDex.Handel.Dal.Repositories.Tags
{
    public class TagsRepositoryBase<TDto> : CommonTagsRepositoryBase<TDto>
    {
        /// <summary>
        /// The field is protected, so derived repositories can also reach the factory.
        /// </summary>
        protected readonly ITradeDbContextFactory _tradeDbContextFactory;

        public TagsRepositoryBase(
            ITradeDbContextFactory tradeDbContextFactory,
            ICachedTagsRepository tagRepository, 
            IBasUpdateSubscription basUpdate, 
            string owner, 
            string schema, 
            string tableName,
            string column) 
            : base(tagRepository, basUpdate, owner, schema, tableName, column)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// Each command gets its own context, which is disposed after the call; when sqlParams is
        /// null, the parameterless overload is used instead of passing null as the parameter array.
        /// </summary>
        protected override void ExecuteSQL(string command, object[] sqlParams = null)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                if (sqlParams != null)
                {
                    context.Database.ExecuteSqlCommand(command, sqlParams);
                }
                else
                {
                    context.Database.ExecuteSqlCommand(command);
                }
            }
        }
    }
}
