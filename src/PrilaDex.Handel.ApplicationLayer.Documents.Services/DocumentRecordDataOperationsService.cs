using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.Tools;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.DataOperations;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// The engine's record operations of the trade documents' forms. Read gives the document as it is stored in the
    /// company database: the row of its trade view (the views 017 maps for the sale and inventory documents, the
    /// function 017 reads a purchase document's number from), one element a column, and the rows of its positions'
    /// view as the items of DocumentPositions. Create, UpdateWithoutValidation and LeaveInBuffer keep the form's data
    /// as the document in the buffer (HM.SaveDocumentToBuffer, 017's DocumentToXMLToSQLRepository), which gives the
    /// document's id. An issued document is saved by the forms' own Update, through the trade program.
    /// </summary>
    public class DocumentRecordDataOperationsService : RecordDataOperationsService
    {
        public static IList<string> DataXPaths => new[] { "/SaleDocument", "/PurchaseDocument", "/InventoryDocument" };

        private static readonly Dictionary<string, (DocumentBaseTypeEnum type, string record, string positions)> Sources =
            new Dictionary<string, (DocumentBaseTypeEnum, string, string)>
            {
                ["SaleDocument"] = (DocumentBaseTypeEnum.SaleDocument, "SELECT * FROM HM.dbo_SaleDocumentsView WHERE Id = @id",
                    "SELECT * FROM HM.dbo_SalePositionsView WHERE DocumentId = @id"),
                ["PurchaseDocument"] = (DocumentBaseTypeEnum.PurchaseDocument, "SELECT * FROM HM.ft_PurchaseDocument(@id, 0)", null),
                ["InventoryDocument"] = (DocumentBaseTypeEnum.InventoryDocument, "SELECT * FROM HM.dbo_InventoryDocumentsView WHERE Id = @id",
                    "SELECT * FROM HM.dbo_InventoryPositionsView WHERE DocumentId = @id"),
            };

        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly Lazy<IDocumentToXMLToSQLRepository> documents;
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public DocumentRecordDataOperationsService(Lazy<IMainDataOperationsService> engine, ITradeDbContextFactory tradeDbContextFactory,
            Lazy<IDocumentToXMLToSQLRepository> documents, IMetadataDTOFactory metadataDTOFactory)
            : base(engine, CRUDOperations.Create, Operations.UpdateWithoutValidation, "LeaveInBuffer")
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.documents = documents;
            this.metadataDTOFactory = metadataDTOFactory;
        }

        protected override XDocument ReadRecord(string dataName, int id)
        {
            var source = Sources[dataName];
            using (var context = tradeDbContextFactory.Create())
            {
                var connection = context.Database.Connection;
                connection.Open();
                var document = Rows(connection, source.record, id, dataName);
                if (document.Count == 0)
                    return null;
                if (source.positions != null)
                {
                    var list = (ICollectionTypeWrapper)((ComplexTypeWrapper)metadataDTOFactory.Empty(dataName)).GetField("DocumentPositions");
                    document[0].Add(new XElement("DocumentPositions", Rows(connection, source.positions, id, list.ItemName)));
                }
                return new XDocument(document[0]);
            }
        }

        protected override int StoreRecord(string dataName, XDocument data)
        {
            int.TryParse((string)data.Root.Element("Id"), out var id);
            // The data is the form's XML document.
            return documents.Value.SaveDocumentFromXML(data.ToString(), id > 0 ? id : (int?)null, Sources[dataName].type, true);
        }

        private static List<XElement> Rows(System.Data.Common.DbConnection connection, string sql, int id, string elementName)
        {
            var rows = new List<XElement>();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.Parameters.Add(new SqlParameter("@id", id));
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new XElement(elementName);
                        for (var i = 0; i < reader.FieldCount; i++)
                            row.Add(new XElement(reader.GetName(i), reader.IsDBNull(i) ? null : XmlConverter.Format(reader.GetValue(i))));
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }
}
