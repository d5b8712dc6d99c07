/*
 * Writes audit entries for KSeF document changes and stamps each one with the local time and the
 * logged-in user's id. Both dependencies are lazy, so neither the context factory nor the login
 * service is resolved until Insert first runs.
 */
using System;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class KsefDocumentAuditRepository : IKsefDocumentAuditRepository
    {
        private readonly System.Lazy<ITradeDbContextFactory> _tradeDbContextFactory;
        private readonly System.Lazy<ILoginService> _loginService;

        public KsefDocumentAuditRepository(
            System.Lazy<ITradeDbContextFactory> tradeDbContextFactory,
            System.Lazy<ILoginService> loginService)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
            _loginService = loginService;
        }


        public void Insert(int documentId, string description)
        {
            // Each entry is saved at once in its own context, so it is committed apart from any
            // work the caller is doing in another context.
            using (var tradeDbContext = _tradeDbContextFactory.Value.Create())
            {
                tradeDbContext.KsefDocumentAudit.Add(new KsefDocumentAudit()
                {
                    CreatedAt = DateTime.Now,
                    CreatedBy = _loginService.Value.CurrentUser.Id,
                    DocumentId = documentId,
                    Description = description
                });
                tradeDbContext.SaveChanges();
            }
        }
    }
}
