/*
 * Stores and serves the encrypted KSeF XML for a document, one row per document id, together with
 * a SHA-256 hash of the plaintext and the seller and context NIP values. SaveDocumentXml hashes
 * the plaintext and skips the write when the stored hash matches; otherwise it encrypts through
 * the symmetric cryptography service, saves, and then adds an audit entry. The read methods
 * decrypt on the way out. Exists counts a row only when its hash is non-empty, and both remove
 * methods check it before clearing the XML columns with raw SQL and auditing.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PrilaDex.Common.Interfaces.Cryptography;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.DTO.Ksef;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class KsefDocumentXmlRepository : IKsefDocumentXmlRepository
    {
        private readonly Lazy<ITradeDbContextFactory> _tradeDbContextFactory;
        private readonly Lazy<ISymmetricCryptographyService> _cryptographyService;
        private readonly Lazy<IKsefDocumentAuditRepository> _ksefDocumentAuditRepository;

        public KsefDocumentXmlRepository(
            Lazy<ITradeDbContextFactory> tradeDbContextFactory,
            Lazy<ISymmetricCryptographyService> cryptographyService,
            Lazy<IKsefDocumentAuditRepository> ksefDocumentAuditRepository
        )
        {
            _tradeDbContextFactory = tradeDbContextFactory;
            _cryptographyService = cryptographyService;
            _ksefDocumentAuditRepository = ksefDocumentAuditRepository;
        }

        /// <summary>
        /// The decrypted bytes are decoded as UTF-8, the same encoding SaveDocumentXml uses, and
        /// null passes through when no XML is stored.
        /// </summary>
        public string GetDocumentXml(int documentId)
        {
            var bytes = GetDocumentXmlBytes(documentId);

            return bytes == null
                ? null
                : Encoding.UTF8.GetString(bytes);
        }

        public byte[] GetDocumentXmlBytes(int documentId)
        {
            using (var tradeDbContext = _tradeDbContextFactory.Value.Create())
            {
                var ksefDocumentXml = tradeDbContext.KsefDocumentXmls.FirstOrDefault(x => x.DocumentId == documentId);

                // Null comes back when the row is missing or its Xml column was cleared by a
                // remove; otherwise the stored ciphertext is decrypted.
                return ksefDocumentXml?.Xml == null
                    ? null
                    : _cryptographyService.Value.Decrypt(ksefDocumentXml.Xml);
            }
        }

        public string GetDocumentHash(int documentId)
        {
            using (var tradeDbContext = _tradeDbContextFactory.Value.Create())
            {
                return tradeDbContext.KsefDocumentXmls.FirstOrDefault(x => x.DocumentId == documentId)?.Hash;
            }
        }

        public void SaveDocumentXml(int documentId, string xmlContent, string sellerNip, string contextNip, short schemaVersion)
        {
            // Declared outside the using block so the audit call, made after the context is
            // disposed, knows whether a row was updated or created.
            bool isModify;
            using (var tradeDbContext = _tradeDbContextFactory.Value.Create())
            {
                var ksefDocumentXml = tradeDbContext.KsefDocumentXmls.FirstOrDefault(x => x.DocumentId == documentId);
                var xmlBytes = xmlContent == null
                    ? null
                    : Encoding.UTF8.GetBytes(xmlContent);

                var hash = ComputeXmlHash(xmlBytes);
                // An unchanged XML skips encryption, saving and auditing. A null or empty
                // xmlContent hashes to null, so it also returns here whenever the stored hash is
                // null, including when no row exists.
                if (ksefDocumentXml?.Hash == hash)
                    return;

                // Encryption comes after hashing, so the stored hash describes the plaintext and
                // later calls can compare against it.
                xmlBytes = _cryptographyService.Value.Encrypt(xmlBytes);

                // An existing row is updated in place, including one whose columns a remove
                // cleared.
                isModify = ksefDocumentXml != null;
                if (isModify)
                {
                    ksefDocumentXml.SchemaVersion = schemaVersion;
                    ksefDocumentXml.Xml = xmlBytes;
                    ksefDocumentXml.Hash = hash;
                    ksefDocumentXml.SellerNip = sellerNip;
                    ksefDocumentXml.ContextNip = contextNip;
                }
                else
                {
                    ksefDocumentXml = new KsefDocumentXmlEntity
                    {
                        DocumentId = documentId,
                        SchemaVersion = schemaVersion,
                        Xml = xmlBytes,
                        Hash = hash,
                        SellerNip = sellerNip,
                        ContextNip = contextNip
                    };

                    tradeDbContext.KsefDocumentXmls.Add(ksefDocumentXml);
                }

                tradeDbContext.SaveChanges();
            }

            // The audit entry is written in a separate context after SaveChanges, so a failure
            // here leaves the XML already saved.
            _ksefDocumentAuditRepository.Value.Insert(documentId, isModify ? "Aktualizacja XML" : "Utworzenie XML");
        }

        /// <summary>
        /// Null or empty input gives a null hash. Otherwise the 32 hash bytes become a 44-character
        /// Base64 string.
        /// </summary>
        private string ComputeXmlHash(byte[] xmlBytes)
        {
            if (xmlBytes == null || xmlBytes.Length == 0)
                return null;

            return Convert.ToBase64String(SHA256.Create().ComputeHash(xmlBytes));
        }

        public KsefDocumentDTO GetDocument(int documentId)
        {
            using (var tradeDbContext = _tradeDbContextFactory.Value.Create())
            {
                // Runs HM.KsefGetDocument with the id as a typed parameter and keeps only its
                // first row, or null if it returns none.
                return tradeDbContext.Database.SqlQuery<KsefDocumentDTO>("[HM].[KsefGetDocument] @id", new[] { new System.Data.SqlClient.SqlParameter("id", System.Data.SqlDbType.Int) { Value = documentId } })
                    .FirstOrDefault();
            }
        }

        public string GetDocumentNumber(int documentId)
        {
            using (var tradeDbContext = _tradeDbContextFactory.Value.Create())
            {
                return tradeDbContext.Database.SqlQuery<string>("SELECT TOP 1 kod FROM [HM].[DK] WHERE ID = @id", new[] { new System.Data.SqlClient.SqlParameter("id", System.Data.SqlDbType.Int) { Value = documentId } })
                    .FirstOrDefault();
            }
        }

        public bool Exists(int documentId)
        {
            using (var tradeDbContext = _tradeDbContextFactory.Value.Create())
            {
                // A row whose hash was cleared counts as absent, so the remove methods do nothing
                // for it.
                return !string.IsNullOrEmpty(tradeDbContext.KsefDocumentXmls.FirstOrDefault(x => x.DocumentId == documentId)?.Hash);
            }
        }

        public void RemoveByDocumentId(int documentId, string operationCause)
        {
            if (!Exists(documentId))
                return;

            // Only rows whose document has neither numberKsef nor guidEarch set are cleared. When
            // that filter matches nothing, the audit entry below is still written.
            using (var tradeDbContext = _tradeDbContextFactory.Value.Create())
                tradeDbContext.Database.ExecuteSqlCommand(@"UPDATE [HM].[Ksef_DocumentXmls] SET [Xml] = NULL, [Hash] = NULL, [SellerNip] = NULL, [ContextNip] = NULL
                        FROM [hm].[Ksef_DocumentXmls] ksef
                        JOIN [hm].[dk] dk ON dk.[id] = ksef.[DocumentId]
                       WHERE dk.[id] = @id AND dk.[numberKsef] IS NULL AND dk.[guidEarch] IS NULL",
                        new[] { new System.Data.SqlClient.SqlParameter("id", System.Data.SqlDbType.Int) { Value = documentId } });

            _ksefDocumentAuditRepository.Value.Insert(documentId, "Usunięcie danych KSeF powiązanych z dokumentem (" + operationCause + ")");
        }

        public void RemoveByPositionId(int documentId, int positionId, string operationCause)
        {
            if (!Exists(documentId))
                return;

            // The document is reached through the position row whose super column points at it.
            // Here positionId drives the update, while documentId is used only for the Exists
            // check and the audit entry.
            using (var tradeDbContext = _tradeDbContextFactory.Value.Create())
                tradeDbContext.Database.ExecuteSqlCommand(@"UPDATE [HM].[Ksef_DocumentXmls] SET [Xml] = NULL, [Hash] = NULL, [SellerNip] = NULL, [ContextNip] = NULL
                        FROM [hm].[Ksef_DocumentXmls] ksef
                        JOIN [hm].[dk] dk ON dk.[id] = ksef.[DocumentId]
                        JOIN [hm].[dp] dp ON dp.[super] = dk.[id]
                       WHERE dp.[id] = @id AND dk.[numberKsef] IS NULL AND dk.[guidEarch] IS NULL",
                        new[] { new System.Data.SqlClient.SqlParameter("id", System.Data.SqlDbType.Int) { Value = positionId } });

            _ksefDocumentAuditRepository.Value.Insert(documentId, "Usunięcie danych KSeF powiązanych z dokumentem (" + operationCause + ")");
        }
    }
}
