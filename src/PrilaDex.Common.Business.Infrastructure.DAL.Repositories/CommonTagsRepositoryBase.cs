namespace PrilaDex.Common.Business.Infrastructure.DAL.Repositories
{
    public class CommonTagsRepositoryBase<T>
    {
    }
}
