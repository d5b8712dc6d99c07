/*
 * Stores and reads sending records for documents in the PoohSendingInfos table, and reads or
 * writes two dimension values (a UUID and a recent event date) in the main documents
 * classification table. Every public member is static, and each returns an IResult built from a
 * CResult instead of letting errors escape its try block. The sending-info methods call Initialize
 * first and stop if it fails; Initialize only sets a shared flag under a lock, while the
 * classification methods skip it. Reads are built with DALMaker and run through
 * DALFExec.ExecuteCmd, and writes change the loaded DataTable, then run the
 * "SCTReservedCommandSave" request on it. RegisterEntities passes the DataSetPoohDocuments schema
 * to DALFRegistration.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Symfonia.Common.PrismLayer;
using Symfonia.Common.Defs;
using PrilaDex.DocumentsRepository.BO;
using PrilaDex.DocumentsRepository.Services.DataSet;
using PrilaDex.Documents;
using Symfonia.Common.DAL;
using Symfonia.Common.StructTree;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services.DataSet;
using sctManager = Symfonia.Common;

namespace PrilaDex.DocumentsSystem.Services.Facades
{
  public class PoohDocumentsService
  {

    /// <summary>
    /// Registers each data set that GetDataSetsForUpgradeByVersion returns for a null version,
    /// which is one DataSetPoohDocuments. It stops at the first registration whose result has an
    /// error and returns that result; an exception is added to the result instead.
    /// </summary>
    public static IResult RegisterEntities()
    {
      var result = new CResult("PoohDocumentsService.RegisterEntities");
      try
      {
        foreach (var ds in GetDataSetsForUpgradeByVersion(null))
        {
          if (result.Check(DALFRegistration.RegisterEntitiesDefault(ds)).Error)
          {
            return result;
          }
        }
      }
      catch (Exception exc)
      {
        result.Add(exc);
      }
      return result;
    }

    /// <summary>
    /// Chooses the data sets whose entities belong to a given upgrade version. Null and the one
    /// version compared in the else-if both give a single new DataSetPoohDocuments. Any other
    /// version gives an empty list, so a caller has nothing to register or upgrade for it.
    /// </summary>
    public static IList<System.Data.DataSet> GetDataSetsForUpgradeByVersion(Tools.SystemVersion upgradeVersion)
    {
      List<System.Data.DataSet> result = new List<System.Data.DataSet>();
      if (upgradeVersion == null)
      {
        result.Add(new DataSetPoohDocuments());
      }
      else if (upgradeVersion.Equals(PrilaDex.Tools.UpgradeVersionManager.SystemVersionEDS_2012_1)) 
      {
        result.Add(new DataSetPoohDocuments());
      } 
      return result;
    }

    /// <summary>
    /// Shared state for Initialize and Deinitialize: the same BoolLock instance is both the lock
    /// object and the flag, and it is used directly in conditions, so it converts to bool.
    /// </summary>
    static BoolLock _initialized = new BoolLock(false);
    /// <summary>
    /// Set to true only inside the locked section while the flag is being changed, and reset in a
    /// finally block, so a later call sees it true only if a change is in progress.
    /// </summary>
    static bool _initializing;

    /// <summary>
    /// Marks the service as initialized and does no other setup. It can be called repeatedly: once
    /// the flag is set, later calls return an empty result at once. The sending-info methods run it
    /// at the start of every call.
    /// </summary>
    public static IResult Initialize()
    {
      var result = new CResult("PoohDocumentsService.Initialize");
      try
      {
        lock (_initialized)
        {
          // Already initialized, or a change is in progress: nothing to do, and the result has no
          // entries, so it counts as success.
          if (_initializing || _initialized)
          {
            return result;
          }
          try
          {
            // The finally block clears _initializing even if setting State throws, so a failed
            // attempt does not block every later call.
            _initializing = true;
            _initialized.State = true;
          }
          finally
          {
            _initializing = false;
          }
        }
      }
      catch (Exception exc)
      {
        result.Add(exc);
      }
      return result;
    }

    /// <summary>
    /// Reverses Initialize by clearing the flag under the same lock. It returns an empty result
    /// when the flag is already false or a change is in progress. Only exceptions raised while
    /// clearing the flag are added to the result.
    /// </summary>
    public static IResult Deinitialize()
    {
      var result = new CResult("PoohDocumentsService.Deinitialize");
      lock (_initialized)
      {
        if (!_initialized) // is initialized
        {
          return result;
        }
        if (_initializing)
        {
          return result;
        }
        try
        {
          _initializing = true;
          _initialized.State = false;
        }
        catch (Exception exc)
        {
          result.Add(exc);
        }
        finally
        {
          _initializing = false;
        }
      }
      return result;
    }

    /// <summary>
    /// Writes one sending record with an upsert keyed by DocumentPoohId. It reads the rows with
    /// that id; if any exist, the first one is changed in place, otherwise a fresh row is filled
    /// and added. Then the whole table is saved. Example: a second call with the same
    /// DocumentPoohId updates the row that the first call created instead of adding another.
    /// </summary>
    public static IResult SaveSendingInfo(PoohSendingInfo info)
    {
      var result = new CResult("PoohDocumentService.SaveSendingInfo");
      result.Check(Initialize());
      if (!result.Success)
      {
        return result;
      }

      try
      {
        // The new row is created before the read and is kept only when the read finds no existing
        // row.
        var t = new DataSetPoohDocuments.PoohSendingInfosDataTable();
        var row = t.NewPoohSendingInfosRow();
        var check = DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(t, new CCondition(t.DocumentPoohIdColumn, info.DocumentPoohId)));
        if (result.Check(check).Error) return result;

        if (t.Rows.Count > 0)
        {
          row = (DataSetPoohDocuments.PoohSendingInfosRow)t.Rows[0];
        }
        // A new Guid is given on every save, so updating an existing row also replaces its stored
        // Guid.
        row.Guid = Guid.NewGuid();
        row.DocumentId = info.DocumentId;
        row.DocumentPoohId = info.DocumentPoohId;
        row.SendingDate = info.SendingDate;
        // A missing LastEventDate is stored as DBNull through the indexer, because the typed
        // LastEventDate setter is only ever given a DateTime value.
        if (info.LastEventDate.HasValue)
        {
          row.LastEventDate = info.LastEventDate.Value;
        }
        else
        {
          row["LastEventDate"] = DBNull.Value;
        }
        row.UserId = info.UserId;
        // Only a row that was just created needs adding; a row read from the table is already part
        // of it.
        if (t.Rows.Count == 0)
        {
          t.AddPoohSendingInfosRow(row);
        }
        // The same save request serves both cases: the newly added row and the changed existing
        // row.
        result.Check(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", t)));
        if (!result.Success) return result;
      }
      catch (Exception exc)
      {
        result.Add(exc);
      }
      return result;
    }

    /// <summary>
    /// Returns every sending record whose SendingDate column matches the given value through a
    /// CCondition on that column. infos is never null: it is empty when nothing matches, when
    /// Initialize fails, or when the read reports an error.
    /// </summary>
    public static IResult GetDocumentPoohSendingInfosBySendingDate(DateTime sendingDate, out List<PoohSendingInfo> infos)
    {
      var result = new CResult("PoohDocumentsService.GetDocumentPoohSendingInfosBySendingDate");
      infos = new List<PoohSendingInfo>();
      result.Check(Initialize());
      if (!result.Success)
      {
        return result;
      }
      try
      {
        var t = new DataSetPoohDocuments.PoohSendingInfosDataTable();
        var check = DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(t, new CCondition(t.SendingDateColumn, sendingDate)));
        if (result.Check(check).Error) return result;

        if (t.Rows.Count > 0)
        {
          foreach (DataSetPoohDocuments.PoohSendingInfosRow r in t)
          {
            // LastEventDate is checked through the indexer for DBNull before the typed property is
            // read, and a DBNull value becomes a null DateTime?.
            infos.Add(new PoohSendingInfo(r.DocumentId, 
              r.DocumentPoohId, 
              r.SendingDate, 
              r["LastEventDate"] != DBNull.Value ? r.LastEventDate : new DateTime?(),
              r.UserId));
          }
        }
      }
      catch (Exception exc)
      {
        result.Add(exc);
      }
      return result;
    }

    /// <summary>
    /// Returns every sending record with the given integer DocumentId. It works the same way as the
    /// SendingDate lookup, and infos stays empty when nothing matches or on error.
    /// </summary>
    public static IResult GetDocumentPoohSendingInfos(int documentId, out List<PoohSendingInfo> infos)
    {
      var result = new CResult("PoohDocumentsService.GetDocumentPoohSendingInfos");
      infos = new List<PoohSendingInfo>();
      result.Check(Initialize());
      if (!result.Success)
      {
        return result;
      }
      try
      {
        var t = new DataSetPoohDocuments.PoohSendingInfosDataTable();
        var check = DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(t, new CCondition(t.DocumentIdColumn, documentId)));
        if (result.Check(check).Error) return result;

        if (t.Rows.Count > 0)
        {
          foreach (DataSetPoohDocuments.PoohSendingInfosRow r in t)
          {
            infos.Add(new PoohSendingInfo(r.DocumentId, 
              r.DocumentPoohId, 
              r.SendingDate,
              r["LastEventDate"] != DBNull.Value ? r.LastEventDate : new DateTime?(),
              r.UserId));
          }
        }
      }
      catch (Exception exc)
      {
        result.Add(exc);
      }
      return result;
    }

    /// <summary>
    /// Looks up sending records by the document's Guid instead of its integer id. It joins
    /// PoohSendingInfos to Documents on DocumentId = Documents.Id and filters Documents.Guid with
    /// the SSOperationType.ginnis operation. The rows come back untyped, so each column is read by
    /// name and cast.
    /// </summary>
    public static IResult GetDocumentPoohSendingInfos(Guid documentGuid, out List<PoohSendingInfo> infos)
    {
      var result = new CResult("PoohDocumentsService.GetDocumentPoohSendingInfos");
      infos = new List<PoohSendingInfo>();
      result.Check(Initialize());
      if (!result.Success)
      {
        return result;
      }
      try
      {
        DataSetPoohDocuments ds = new DataSetPoohDocuments();
        IResultColumn[] resColumns = new IResultColumn[]{
          new CResultColumn(ds.PoohSendingInfos.DocumentPoohIdColumn, ds.PoohSendingInfos.DocumentPoohIdColumn.ColumnName),
          new CResultColumn(ds.PoohSendingInfos.DocumentIdColumn, ds.PoohSendingInfos.DocumentIdColumn.ColumnName),
          new CResultColumn(ds.PoohSendingInfos.LastEventDateColumn, ds.PoohSendingInfos.LastEventDateColumn.ColumnName),
          new CResultColumn(ds.PoohSendingInfos.SendingDateColumn, ds.PoohSendingInfos.SendingDateColumn.ColumnName),
          new CResultColumn(ds.PoohSendingInfos.UserIdColumn, ds.PoohSendingInfos.UserIdColumn.ColumnName)
        };
        IJoinCriteria[] jCrit = new IJoinCriteria[]{new CJoinCriteria(ds.PoohSendingInfos, ds.Documents, ds.PoohSendingInfos.DocumentIdColumn, ds.Documents.IdColumn)};
        List<ICondition> condList = new List<ICondition>();
        condList.Add(new CCondition(ds.Documents.GuidColumn, SSOperationType.ginnis, documentGuid));
        // The empty table is only a starting value; it is replaced by the join result when the
        // request succeeds.
        DataTable result_t = new DataTable();
        IDALResult res = DALFExec.ExecuteCmd(DALMaker.MakeJoinReadRequest(ds.PoohSendingInfos, resColumns, jCrit, condList.ToArray()));
        // The DAL result is added to the result, so result.Success reflects the join request
        // before any rows are read.
        result.Add(res);
        if (result.Success)
        {
          // The join output is read from the result data set's table named "LastJoinRead".
          result_t = res.ResultDataSet.Tables["LastJoinRead"];
          if (result_t.Rows.Count > 0)
          {
            foreach (DataRow r in result_t.Rows)
            {
              // Casts assume the join columns keep their stored types: int for DocumentId and
              // UserId, Guid for DocumentPoohId, DateTime for SendingDate; only LastEventDate may
              // be DBNull.
              infos.Add(new PoohSendingInfo((int)r[ds.PoohSendingInfos.DocumentIdColumn.ColumnName],
                (Guid)r[ds.PoohSendingInfos.DocumentPoohIdColumn.ColumnName],
                (DateTime)r[ds.PoohSendingInfos.SendingDateColumn.ColumnName],
                r[ds.PoohSendingInfos.LastEventDateColumn.ColumnName] != DBNull.Value ? (DateTime?)r[ds.PoohSendingInfos.LastEventDateColumn.ColumnName] : new DateTime?(),
                (int)r[ds.PoohSendingInfos.UserIdColumn.ColumnName]
                ));
            }
          }
        }
      }
      catch (Exception exc)
      {
        result.Add(exc);
      }
      return result;
    }

    /// <summary>
    /// Returns the sending records with the given DocumentPoohId, the same key SaveSendingInfo uses
    /// for its upsert. After repeated saves through SaveSendingInfo there is one row per id,
    /// although the method returns a list.
    /// </summary>
    public static IResult GetDocumentPoohSendingInfosByPoohUUID(Guid poohDocumentUUID, out List<PoohSendingInfo> infos)
    {
      var result = new CResult("PoohDocumentsService.GetDocumentPoohSendingInfos");
      infos = new List<PoohSendingInfo>();
      result.Check(Initialize());
      if (!result.Success)
      {
        return result;
      }
      try
      {
        var t = new DataSetPoohDocuments.PoohSendingInfosDataTable();
        var check = DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(t, new CCondition(t.DocumentPoohIdColumn, poohDocumentUUID)));
        if (result.Check(check).Error) return result;

        if (t.Rows.Count > 0)
        {
          foreach (DataSetPoohDocuments.PoohSendingInfosRow r in t)
          {
            infos.Add(new PoohSendingInfo(r.DocumentId,
              r.DocumentPoohId,
              r.SendingDate,
              r["LastEventDate"] != DBNull.Value ? r.LastEventDate : new DateTime?(),
              r.UserId));
          }
        }
      }
      catch (Exception exc)
      {
        result.Add(exc);
      }
      return result;
    }


    /// <summary>
    /// Writes lastCheckDate into the RecentPoohEventDate dimension of the main classification
    /// table. The row chosen is the one whose classification element id equals documentId.GuidId.
    /// Only the first matching row is changed. When no row matches, nothing is saved and the result
    /// stays successful. This method does not call Initialize.
    /// </summary>
    public static IResult ActualizePoohDownloadedDocuemntCheckDate(IIdentifier documentId, DateTime lastCheckDate)   
    {
        var result = new CResult("PoohDocumentsService.ActualizePoohDownloadedDocuemntCheckDate");
        try
        {

            DataTable documentClassificationT = sctManager.StructTree.Struct.FClasifications.GetClasificationTable(new CIdentifier(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.Main.Guid));
            String dimRecentPoohEventDateColName;
            // Dimension columns are found from their symbol at run time, so the column name must
            // be resolved before the row can be assigned.
            CResult.Verify(sctManager.StructTree.Struct.FClasifications.GetDimColumnName(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.RecentPoohEventDate.Symbol, out dimRecentPoohEventDateColName));

            IDALResult res = DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(documentClassificationT,
              new CCondition(documentClassificationT.Columns[sctManager.StructTree.Struct.FClasifications.ClasificationElementIdColumnName], documentId.GuidId)));

            if (result.Check(res).Error) return result;

            if (documentClassificationT.Rows.Count > 0)
            {
                // Only this dimension cell changes on the loaded row; the save then writes the
                // table back.
                documentClassificationT.Rows[0][dimRecentPoohEventDateColName] = lastCheckDate;

                result.Check(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", documentClassificationT)));
                if (!result.Success)
                    return result;
            }

        }
        catch (Exception)
        {
            return result;
        }

        return result;
    }

    /// <summary>
    /// Finds the document whose PoohDocumentUUID dimension equals the given UUID. Documents is
    /// inner-joined to the classification table on Documents.Guid = classification element id, and
    /// the filter is on the dimension column. documentId is built from the first row's Id and Guid,
    /// and stays null when nothing matches or an exception occurs.
    /// </summary>
    public static IResult GetPoohSendedDocumentId(Guid poohDocumentUUID, out IIdentifier documentId)
    {
        var result = new CResult("PoohDocumentsService.GetDocumentId");
        documentId = null;
        try
        {
            DataSetDocuments documentDS = new DataSetDocuments();
            // The classification table is used only as a source of column definitions for the
            // join, the result columns and the filter.
            DataTable documentClassificationT = sctManager.StructTree.Struct.FClasifications.GetClasificationTable(new CIdentifier(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.Main.Guid));
            DataColumn documentClasIdColumn = documentClassificationT.Columns[sctManager.StructTree.Struct.FClasifications.ClasificationElementIdColumnName];

            List<IJoinCriteria> jCrit = new List<IJoinCriteria>();
            jCrit.Add(new CJoinCriteria(documentDS.Documents.GuidColumn, documentClasIdColumn, SSJoinType.inner));

            List<IResultColumn> resCol = new List<IResultColumn>();

            String dimPoohDocumentUUIDColName, dimRecentPoohEventDateColName;
            CResult.Verify(sctManager.StructTree.Struct.FClasifications.GetDimColumnName(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.PoohDocumentUUID.Symbol, out dimPoohDocumentUUIDColName));
            CResult.Verify(sctManager.StructTree.Struct.FClasifications.GetDimColumnName(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.RecentPoohEventDate.Symbol, out dimRecentPoohEventDateColName));

            DataColumn dimPoohDocumentUUIDColumn = documentClassificationT.Columns[dimPoohDocumentUUIDColName];
            DataColumn dimRecentPoohEventDateColumn = documentClassificationT.Columns[dimRecentPoohEventDateColName];

            resCol.Add(new CResultColumn(documentDS.Documents.IdColumn, documentDS.Documents.IdColumn.ColumnName));
            resCol.Add(new CResultColumn(documentDS.Documents.GuidColumn, documentDS.Documents.GuidColumn.ColumnName));
            resCol.Add(new CResultColumn(dimPoohDocumentUUIDColumn, dimPoohDocumentUUIDColumn.ColumnName)); // Ponieważ DataTable nie jest typowany
            resCol.Add(new CResultColumn(dimRecentPoohEventDateColumn, dimRecentPoohEventDateColumn.ColumnName));

            List<ICondition> condList = new List<ICondition>();
            condList.Add(new CCondition(dimPoohDocumentUUIDColumn, poohDocumentUUID));

            // The request is built directly from the join, result-column and condition lists; its
            // other arguments are passed as null.
            var req = new CDALRequest(documentDS.Documents,
              null,
              resCol,
              jCrit,
              condList,
              null,
              null);

            IDALResult res = DALFExec.ExecuteCmd(req);

            CResult.Verify(res);

            // The joined rows are read from "LastJoinRead", and a missing table is treated like an
            // empty result.
            DataTable result_t = res.ResultDataSet.Tables["LastJoinRead"];
            if (result_t != null && result_t.Rows.Count > 0)
            {
                int resDocId = (int)result_t.Rows[0][documentDS.Documents.IdColumn.ColumnName];
                Guid resDocGuid = (Guid)result_t.Rows[0][documentDS.Documents.GuidColumn.ColumnName];
                documentId = new CIdentifier(resDocId, resDocGuid);
            }
        }
        catch (Exception exc)
        {
            result.Add(exc);
        }
        return result;
    }

    /// <summary>
    /// Reads both Pooh dimensions for one document, using the same Documents-to-classification join
    /// as GetPoohSendedDocumentId. The document is matched by a condition that
    /// MakeIdentifierCondition builds from its Id and Guid columns. Each out value stays null when
    /// its cell is DBNull or when no row matches.
    /// </summary>
    public static IResult GetDocumentPoohUUIDAndLastCheckDate(IIdentifier documentId, out Guid? poohDocumentUUID, out DateTime? lastCheckDate)
    {
      var result = new CResult("PoohDocumentsService.GetDocumentPoohUUIDAndLastCheckDate");
      poohDocumentUUID = null;
      lastCheckDate = null;
      try
      {
        DataSetDocuments documentDS = new DataSetDocuments();
        DataTable documentClassificationT = sctManager.StructTree.Struct.FClasifications.GetClasificationTable(new CIdentifier(PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications.Main.Guid));
        DataColumn documentClasIdColumn = documentClassificationT.Columns[sctManager.StructTree.Struct.FClasifications.ClasificationElementIdColumnName];

        List<IJoinCriteria> jCrit = new List<IJoinCriteria>();
        jCrit.Add(new CJoinCriteria(documentDS.Documents.GuidColumn, documentClasIdColumn, SSJoinType.inner));

        List<IResultColumn> resCol = new List<IResultColumn>();

        String dimPoohDocumentUUIDColName, dimRecentPoohEventDateColName;
        CResult.Verify(sctManager.StructTree.Struct.FClasifications.GetDimColumnName(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.PoohDocumentUUID.Symbol, out dimPoohDocumentUUIDColName));
        CResult.Verify(sctManager.StructTree.Struct.FClasifications.GetDimColumnName(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.RecentPoohEventDate.Symbol, out dimRecentPoohEventDateColName));

        DataColumn dimPoohDocumentUUIDColumn = documentClassificationT.Columns[dimPoohDocumentUUIDColName];
        DataColumn dimRecentPoohEventDateColumn = documentClassificationT.Columns[dimRecentPoohEventDateColName];

        resCol.Add(new CResultColumn(documentDS.Documents.IdColumn, documentDS.Documents.IdColumn.ColumnName));
        resCol.Add(new CResultColumn(documentDS.Documents.GuidColumn, documentDS.Documents.GuidColumn.ColumnName));
        resCol.Add(new CResultColumn(dimPoohDocumentUUIDColumn, dimPoohDocumentUUIDColumn.ColumnName)); // Ponieważ DataTable nie jest typowany
        resCol.Add(new CResultColumn(dimRecentPoohEventDateColumn, dimRecentPoohEventDateColumn.ColumnName));

        List<ICondition> condList = new List<ICondition>();
        condList.Add(DALMaker.MakeIdentifierCondition(documentId, documentDS.Documents.IdColumn, documentDS.Documents.GuidColumn));

        var req = new CDALRequest(documentDS.Documents,
          null,
          resCol,
          jCrit,
          condList,
          null,
          null);

        IDALResult res = DALFExec.ExecuteCmd(req);

        CResult.Verify(res);

        DataTable result_t = res.ResultDataSet.Tables["LastJoinRead"];
        if (result_t != null && result_t.Rows.Count > 0)
        {
          // Each dimension is checked for DBNull on its own, so a document can return a UUID with
          // no check date, or the other way round.
          if (result_t.Rows[0][dimPoohDocumentUUIDColumn.ColumnName] != DBNull.Value)
          {
            poohDocumentUUID = (Guid)result_t.Rows[0][dimPoohDocumentUUIDColumn.ColumnName];
          }
          if (result_t.Rows[0][dimRecentPoohEventDateColumn.ColumnName] != DBNull.Value)
          {
            lastCheckDate = (DateTime)result_t.Rows[0][dimRecentPoohEventDateColumn.ColumnName];
          }
        }
      }
      catch (Exception exc)
      {
        result.Add(exc);
      }
      return result;
    }
  }
}
