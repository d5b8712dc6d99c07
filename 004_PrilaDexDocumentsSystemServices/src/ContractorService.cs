/*
 * Reads, filters, saves, validates and deletes contractors, together with a side table that stores
 * a last check date and a PoohContractorUUID for each contractor. Public entry points call
 * Initialize as a precaution; it builds the map from feature identifiers to DAL columns and clears
 * the cache. The query builders then call _PrepareCachedData, which fills two shared SubjectsDS
 * instances, two classification tables and the agreement type and recipient role ids under a lock.
 * Filter lists from the UI become DAL conditions and join criteria. Results come back either as a
 * DREnumerable of CEdsContractor over a DAL reader or as a list of ContractorShortListInfo rows
 * with agreement objection flags. Writes go through FContractors and the reserved save command on
 * the side table, and the multi-step ones run inside a TransScope that is completed only when
 * every step succeeded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.DAL;
using Symfonia.Common.Subjects;
using Symfonia.Common.Subjects.Contractors;
using Symfonia.Common.Subjects.Contacts;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem.Services.DataSet;
using PrilaDex.DocumentsSystem.Services.Resources;
using PrilaDex.DocumentsSystem.Services.Facades;
using Contractor = Symfonia.Common.Subjects.Contractors.IContractor;

namespace PrilaDex.DocumentsSystem.Services
{
	/// <summary>
	/// Every piece of state is a static field shared by all callers in the process. The
	/// initialization methods and _PrepareCachedData are the places that assign it.
	/// </summary>
	public static class ContractorService
	{
		#region private fields

		/// <summary>
		/// Serves both as the lock object for Initialize and Deinitialize and as the initialized
		/// flag. It is read as a bool in conditions, and its State changes only at the end of a
		/// successful Initialize or Deinitialize.
		/// </summary>
		private static Symfonia.Common.Defs.BoolLock _initialized = new Symfonia.Common.Defs.BoolLock(false);
		/// <summary>
		/// Set while Initialize or Deinitialize runs inside the lock and cleared in their finally
		/// blocks. Either method returns at once when it finds this flag set.
		/// </summary>
		private static bool _initializing = false;
		/// <summary>
		/// Cached dataset whose tables supply the columns for the contractor queries and for the
		/// send-side agreement joins. A null value means _PrepareCachedData must rebuild the whole
		/// cache on next use.
		/// </summary>
		private static PrilaDex.DocumentsSystem.Services.DataSet.SubjectsDS sDSToSend = null;
		/// <summary>
		/// Second SubjectsDS instance, which gives the receive-side joins in
		/// _GetContractorsShortInfo their own table objects. It is built and cleared together with
		/// sDSToSend.
		/// </summary>
		private static PrilaDex.DocumentsSystem.Services.DataSet.SubjectsDS sDSToReceive = null;
		/// <summary>
		/// Classification tables for the send and receive branches. _PrepareCachedData loads them,
		/// and the query builders pick classification columns from them by name.
		/// </summary>
		private static System.Data.DataTable c7DTToSend = null;
		private static System.Data.DataTable c7DTToReceive = null;
		/// <summary>
		/// Maps feature identifiers to the columns that filter conditions on those features are
		/// built against. InitializeFeaturesDataColumns fills it during Initialize, and it is null
		/// until then.
		/// </summary>
		private static Dictionary<Guid, System.Data.DataColumn> featuresDataColumns;
		/// <summary>
		/// Guards the one-time fill in _PrepareCachedData. It is a different lock from the one used
		/// by Initialize and Deinitialize.
		/// </summary>
		private static object _cache_sds_lck = new object();
		/// <summary>
		/// Ids that _PrepareCachedData resolves from the recipient role element and the agreement
		/// documents type. They stay 0 until that method runs, so any join that uses them needs the
		/// cache prepared first.
		/// </summary>
		private static int FAKE_RecipientRoleId = 0;
		private static int FAKE_AgrrementTypeId = 0;

		#endregion private fields

		/// <summary>
		/// Name of the extended element attribute that holds the split payment value.
		/// AreTheyAllAble2SplitPayment matches it by Title, and _AssignExistingContractorParams
		/// matches it by Name.
		/// </summary>
		internal static readonly string SplitPaymentAttrName = "splitPayment";
		/// <summary>
		/// Identifiers that _PrepareCachedData and _GetAgreementIdsForContractors pass to
		/// FClasifications, FDocumentsTypes and FElements for their lookups.
		/// </summary>
		private static Guid _Classif_SendingInvoicesAgreementsGUID = new Guid("A37623FF-FBF7-41c9-A454-F635CABDCD34");
		private static Guid _DocType_SendingInvoicesAgreementsGUID = new Guid("2f2c9486-8d4b-4307-9bec-1674115cb341");
		private static Guid _SubjectRoles_RecipientGUID = new Guid("B44B04FF-4221-42ee-81E8-75E1ECDA1CA9");
		/// <summary>
		/// Alias names for result columns. IsObjectionToSend and IsObjectionToReceive are also the
		/// names used to read the objection values back from each result row.
		/// </summary>
		internal const string subDT_Id = "subDT_Id";
		internal const string subDT_Guid = "subDT_Guid";
		internal const string IsObjectionToSend = "IsObjectionToSend";
		internal const string IsObjectionToReceive = "IsObjectionToReceive";
		/// <summary>
		/// Aliases under which both contractor queries return the side table's last check date and
		/// UUID columns.
		/// </summary>
		internal const string lastCheckDate = "LastCheckDate";
        internal const string poohContractorUUID = "PoohContractorUUID";
		/// <summary>
		/// Column names looked up in the classification tables. The DataColumnCollection string
		/// indexer returns null for a name the table lacks.
		/// </summary>
		private const string str_CDIM_DocActive = "CDIM_IsActive";
		private const string str_CDIM_DocConfirmed = "CDIM_IsConfirmed";
        private const string str_cdim_DocValidTo = "cdim_ValidToDate";
		private const string str_cdim_DocValidFrom = "cdim_ValidFromDate";
		private const string str_cdim_AgreementsDirection = "CDim_AgreementsDirection";
		private const string str_cdim_IsObjection = "CDim_IsObjection";

		#region public methods

        /// <summary>
        /// Registers every dataset that a null version yields, namely SubjectsDS and
        /// RepositoryContractorsDataSet, with the DAL. It stops at the first registration that
        /// reports an error and returns that result.
        /// </summary>
        public static Symfonia.Common.Defs.IResult RegisterEntities()
        {
            Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.RegisterEntities");
            try
            {
                // Passing null asks for the full list of datasets rather than the datasets of one
                // upgrade.
                foreach (System.Data.DataSet ds in ContractorService.GetDataSetsForUpgradeByVersion(null))
                {
                    if (result.Check(Symfonia.Common.DAL.DALFRegistration.RegisterEntitiesDefault(ds, false)).Error)
                        return result;
                }
            }
            catch (System.Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Chooses datasets by version. Null gives both datasets for a full registration,
        /// SystemVersionForte_2012 gives SubjectsDS only, SystemVersionEDS_2012_1 gives
        /// RepositoryContractorsDataSet only, and any other version gives an empty list.
        /// </summary>
        public static System.Collections.Generic.IList<System.Data.DataSet> GetDataSetsForUpgradeByVersion(PrilaDex.Tools.SystemVersion upgradeVersion)
        {
            System.Collections.Generic.List<System.Data.DataSet> returnDataSet = new System.Collections.Generic.List<System.Data.DataSet>();
            if (upgradeVersion == null)
            {
                returnDataSet.Add(new PrilaDex.DocumentsSystem.Services.DataSet.SubjectsDS());
                returnDataSet.Add(new PrilaDex.DocumentsSystem.Services.DataSet.RepositoryContractorsDataSet());
            }
            else if (upgradeVersion.Equals(PrilaDex.Tools.UpgradeVersionManager.SystemVersionForte_2012))
            {
                returnDataSet.Add(new PrilaDex.DocumentsSystem.Services.DataSet.SubjectsDS());
            }
            else if (upgradeVersion.Equals(PrilaDex.Tools.UpgradeVersionManager.SystemVersionEDS_2012_1))
            {
                returnDataSet.Add(new PrilaDex.DocumentsSystem.Services.DataSet.RepositoryContractorsDataSet());
            }

            return returnDataSet;
        }

        /// <summary>
        /// Lists the datasets whose relationships change in a given version. Only
        /// SystemVersion_SymERP_2015c_EDS_2015_1 yields RepositoryContractorsDataSet; null and
        /// every other version give an empty list.
        /// </summary>
        public static System.Collections.Generic.IList<System.Data.DataSet> GetDataSetsWithChangedRelationshipByVersion(
            PrilaDex.Tools.SystemVersion upgradeVersion)
        {
            System.Collections.Generic.List<System.Data.DataSet> returnDataSet = new System.Collections.Generic.List<System.Data.DataSet>();
            if (upgradeVersion == null)
            {

            }
            else if (upgradeVersion.Equals(PrilaDex.Tools.UpgradeVersionManager.SystemVersion_SymERP_2015c_EDS_2015_1))
            {
                returnDataSet.Add(new RepositoryContractorsDataSet());
            }
            return returnDataSet;
        }

		/// <summary>
		/// The first call builds featuresDataColumns and clears the cached datasets so that
		/// _PrepareCachedData reloads them. Later calls, and a re-entrant call on the same thread,
		/// return an empty successful result. If InitializeFeaturesDataColumns throws, State stays
		/// false, the exception is added to the result, and the next call tries again.
		/// </summary>
		public static Symfonia.Common.Defs.IResult Initialize()
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.Initialize");

			try
			{
				lock (_initialized)
				{
					// The lock does not block re-entry from the same thread, so the _initializing
					// flag covers that case.
					if ((_initializing) || (_initialized))
						return result;
					try
					{
						_initializing = true;

						InitializeFeaturesDataColumns();
						sDSToSend = null;
						sDSToReceive = null;
					
						// Set last, so that a failure in any step above leaves the service
						// uninitialized.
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
		/// Drops the cached datasets and marks the service uninitialized, and does nothing when the
		/// service is not initialized. featuresDataColumns is kept, and the next Initialize
		/// rebuilds it.
		/// </summary>
		public static Symfonia.Common.Defs.IResult Deinitialize()
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.DeInitialize");

			lock (_initialized)
			{
				if (!_initialized || _initializing)
					return result;
				try
				{
					_initializing = true;

					// With sDSToSend null, the next query makes _PrepareCachedData reload the
					// datasets, the classification tables and the ids.
					sDSToSend = null;
					sDSToReceive = null;

					_initialized.State = false;
				}
				catch (Exception exc)
					{ result.Add(exc); }
				finally
					{ _initializing = false; }
			}
			return result;
		}

		
		#endregion public methods

		#region private methods

		/// <summary>
		/// Builds the feature-to-column map from freshly created typed tables. Most features point
		/// at ContractorsDataTable columns, while the active feature points at the Elements table
		/// column. Dictionary.Add throws on a duplicate key, so every feature identifier must be
		/// distinct.
		/// </summary>
		private static void InitializeFeaturesDataColumns()
		{
			PrilaDex.DocumentsSystem.Services.DataSet.SubjectsDS.ContractorsDataTable dtContractors = new PrilaDex.DocumentsSystem.Services.DataSet.SubjectsDS.ContractorsDataTable();
			PrilaDex.DocumentsSystem.Services.DataSet.SubjectsDS.ElementsDataTable dtElements = new PrilaDex.DocumentsSystem.Services.DataSet.SubjectsDS.ElementsDataTable();
			PrilaDex.DocumentsSystem.Services.DataSet.SubjectsDS.ElementExAttributesDataTable dtElementExAtrrbutes = new PrilaDex.DocumentsSystem.Services.DataSet.SubjectsDS.ElementExAttributesDataTable();
			// słownik kolumn na tabelach używanych do budowywania warunków dal dla dodatkowych cech w obiektach ListedDetailedElement
			featuresDataColumns = new Dictionary<Guid, DataColumn>();
			featuresDataColumns.Add(ContractorGuidFeature._identifier, dtContractors.GuidColumn);
			featuresDataColumns.Add(ContractorShortcutFeature._identifier, dtContractors.ShortcutColumn);
			featuresDataColumns.Add(ContractorNameFeature._identifier, dtContractors.NameColumn);
			featuresDataColumns.Add(ContractorNIPFeature._identifier, dtContractors.NIPColumn);
			featuresDataColumns.Add(ContractorNIPUEFeature._identifier, dtContractors.NIP_UEColumn);
			featuresDataColumns.Add(ContractorREGONFeature._identifier, dtContractors.REGONColumn);
			featuresDataColumns.Add(ContractorPESELFeature._identifier, dtContractors.PESELColumn);
			featuresDataColumns.Add(ContractorActiveFeature._identifier, dtElements.ActiveColumn);
		}

		/// <summary>
		/// Upserts the side-table row for one contractor, keyed by contractor.Id.IntId. Existing
		/// rows get LastCheckDate and PoohContractorUUID copied from the contractor, and a null
		/// value clears the column; if no row exists, one new row with a fresh Guid is added.
		/// Example: a contractor with no stored row and a null LastCheckDate produces one inserted
		/// row with both columns null.
		/// </summary>
		private static Symfonia.Common.Defs.IResult SaveRepositoryContractorData(IRepositoryContractor contractor)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.SaveRepositoryContractorData");
			try
			{
				RepositoryContractorsDataSet.RepositoryContractorsDataTable dt = new RepositoryContractorsDataSet.RepositoryContractorsDataTable();
				// Created in advance but added to the table only in the branch where no rows
				// exist.
				RepositoryContractorsDataSet.RepositoryContractorsRow row = dt.NewRepositoryContractorsRow();

				// Reads only the rows for this contractor id, so the later save touches nothing
				// else.
				IDALResult dalResult = DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(dt,
					new CCondition(dt.ContractorIdColumn, contractor.Id.IntId)));

				if (result.Check(dalResult).Error)
				{
					return result;
				}
				// Every row read for the contractor id is updated, so any duplicate rows all
				// receive the same values.
				if (dt.Rows.Count > 0)
				{
					foreach (RepositoryContractorsDataSet.RepositoryContractorsRow item in dt)
					{
						if (!contractor.LastCheckDate.HasValue)
						{
							item.SetLastCheckDateNull();
						}
						else
						{
							item.LastCheckDate = contractor.LastCheckDate.Value;
						}

                        if (contractor.PoohContractorUUID.HasValue)
                        {
                            item.PoohContractorUUID = contractor.PoohContractorUUID.Value;
                        }
                        else
                        {
                            item.SetPoohContractorUUIDNull();
                        }
					}
				}
				else
				{
					row.Guid = System.Guid.NewGuid();
					row.ContractorId = contractor.Id.IntId;
					if (!contractor.LastCheckDate.HasValue)
					{
						row.SetLastCheckDateNull();
					}
					else
					{
						row.LastCheckDate = contractor.LastCheckDate.Value;
					}
                    if (contractor.PoohContractorUUID.HasValue)
                    {
                        row.PoohContractorUUID = contractor.PoohContractorUUID.Value;
                    }
                    else
                    {
                        row.SetPoohContractorUUIDNull();
                    }
					dt.Rows.Add(row);
				}

				// Writes both the modified and the added rows of dt in a single command.
				result.Check(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", dt)));
				if (!result.Success)
				{
					return result;
				}
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}

		/// <summary>
		/// Deletes every side-table row for the given contractor id. When no rows exist, no save
		/// command is issued and the result stays successful.
		/// </summary>
		private static Symfonia.Common.Defs.IResult RemoveRepositoryContractorData(Symfonia.Common.Defs.IIdentifier contractorId)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.RemoveRepositoryContractorData");
			try
			{
				RepositoryContractorsDataSet.RepositoryContractorsDataTable dt = new RepositoryContractorsDataSet.RepositoryContractorsDataTable();
				RepositoryContractorsDataSet.RepositoryContractorsRow row = dt.NewRepositoryContractorsRow();

				IDALResult dalResult = DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(dt,
					new CCondition(dt.ContractorIdColumn, contractorId.IntId)));

				if (result.Check(dalResult).Error)
					return result;

				if (dt.Rows.Count > 0)
				{
					foreach (RepositoryContractorsDataSet.RepositoryContractorsRow item in dt)
						item.Delete();
					result.Check(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", dt)));
					if(!result.Success)
						return result;
				}
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}

		/// <summary>
		/// Collects the ids of agreement documents by inner-joining DocumentsSubjects to Documents
		/// and then to the agreements classification. The classification row must be active and
		/// confirmed, have ValidFrom on or after _DATE_FROM, a direction in agreementDirection, and
		/// ValidTo on or before _DATE_TO or null. The query groups by contractor id with a count
		/// aggregate, and documentsIds receives the DocumentId value of each returned row.
		/// </summary>
		private static Symfonia.Common.Defs.IResult _GetAgreementIdsForContractors(System.DateTime _DATE_FROM, System.DateTime _DATE_TO, Guid[] agreementDirection, out List<int> documentsIds)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("_GetAgreementIdsForContractors");
			// Assigned before the try, so callers always receive a list, which is empty when the
			// query fails.
			documentsIds = new List<int>();
			try
			{
				SubjectsDS.DocumentsSubjectsDataTable dtOcstSrPlS_2S = new SubjectsDS.DocumentsSubjectsDataTable();
				SubjectsDS.DocumentsDataTable dtOc_TP2 = new SubjectsDS.DocumentsDataTable();
				System.Data.DataTable dtCDim = FClasifications.GetClasificationTable(new Symfonia.Common.Defs.CIdentifier(_Classif_SendingInvoicesAgreementsGUID));
				IResultColumn[] dalResultColumns = new IResultColumn[]{
					new CResultColumn(dtOcstSrPlS_2S.DocumentIdColumn, dtOcstSrPlS_2S.DocumentIdColumn.ColumnName)
				};
				List<IJoinCriteria> dalJoinCriteria = new List<IJoinCriteria>();
				dalJoinCriteria.Add(
					new CJoinCriteria(dtOcstSrPlS_2S, dtOc_TP2, 
					new System.Data.DataColumn[] { dtOcstSrPlS_2S.DocumentIdColumn }, new System.Data.DataColumn[] { dtOc_TP2.IdColumn },
					SSJoinType.Inner
					)
				);
				System.Data.DataColumn clID = dtCDim.Columns[FClasifications.ClasificationElementIdColumnName];
				System.Data.DataColumn cActive = dtCDim.Columns[str_CDIM_DocActive];
				System.Data.DataColumn cConfirmed = dtCDim.Columns[str_CDIM_DocConfirmed];
                System.Data.DataColumn cValidTo = dtCDim.Columns[str_cdim_DocValidTo];
				System.Data.DataColumn cValidFrom = dtCDim.Columns[str_cdim_DocValidFrom];
				System.Data.DataColumn cAgDirection = dtCDim.Columns[str_cdim_AgreementsDirection];
				// The nested condition groups the two ValidTo tests, and the second is joined with
				// Or. A classification row with a null ValidTo therefore also passes.
				CCondition joinCondOut = new CCondition(
                    new ICondition[]{
                            new CCondition(cValidTo, SSOperationType.LE, _DATE_TO),
                            new CCondition(SSLogic.Or, cValidTo, SSOperationType.EQ, System.DBNull.Value)
                    });
				ICondition[] joinConditions = {
                    new CCondition(cActive, true),
                    new CCondition(cConfirmed, true),
                    new CCondition(cValidFrom, SSOperationType.GE, _DATE_FROM), 
                        new CCondition(cAgDirection, SSOperationType.In, agreementDirection),
                        joinCondOut
                    };

				// Joins on the document Guid, which is matched against the classification element
				// id column.
				dalJoinCriteria.Add(
					new CJoinCriteria(dtOc_TP2, dtCDim, new System.Data.DataColumn[]{dtOc_TP2.GuidColumn}, new System.Data.DataColumn[]{clID},
					SSJoinType.Inner, joinConditions)
				);

				List<ICondition> dalCondition = new List<ICondition>();
				System.Data.DataTable resultDt = new System.Data.DataTable();
				List<IAggregate> dalAggregate = new List<IAggregate>();
				dalAggregate.Add(new CAggregate(dtOcstSrPlS_2S.DocumentIdColumn, AggregateType.Count));
				List<IGrouppingColumn> dalGrouppingColumns = new List<IGrouppingColumn>();
				dalGrouppingColumns.Add(new CGrouppingColumn(
					dtOcstSrPlS_2S.ContractorIdColumn
				));
				CDALRequest dalRequest = new CDALRequest(null, null, dalResultColumns, dalJoinCriteria, dalCondition, null, dalAggregate, dalGrouppingColumns, null, default(ResultSetModifiers));
				IDALResult resultDal = DALFExec.ExecuteCmd(dalRequest);
				result.Add(resultDal);
				if (result.Success)
				{
					// The DAL returns join reads in a table named LastJoinRead.
					resultDt = resultDal.ResultDataSet.Tables["LastJoinRead"];
					if (resultDt.Rows.Count > 0)
					{
						foreach (DataRow dataRow in resultDt.Rows)
						{
							documentsIds.Add((int)dataRow[dtOcstSrPlS_2S.DocumentIdColumn.ColumnName]);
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
		/// Turns a filter on one agreement feature into a single condition on column, or returns
		/// null when no filter value targets featureIdentifier. A matching value inside a group
		/// whose RequireAllValues is false throws, and the caller's catch turns that into an error
		/// result. Only Enum features with exactly one value and an equal or different filter type
		/// are translated. When several values match, the last one processed wins.
		/// </summary>
		private static ICondition _PrepareAgreementObjectionCondition(Guid featureIdentifier, DataColumn column, List<IListedDetailedElementFeatureGroupValue> filters)
		{
			ICondition result = null;

			if(filters != null)
				foreach(IListedDetailedElementFeatureGroupValue gv in filters)
				{
					foreach(IListedDetailedElementFeatureFilterValue fv in gv.FilterValues)
					{
						if (fv.ParentFeature.Identifier != featureIdentifier)
							continue;
						if (!gv.RequireAllValues)
							throw new Exception("Warunek na aktywność umowy kontrahenta nie może być podwarunkiem z kwantyfikatorem 'LUB'.");
                        if (fv.ParentFeature.FeatureType == ListedDetailedElementFeatureType.Enum &&
                            fv.FilerValue.Count == 1 &&
                            (fv.FilterType == ListedDetailedElementFeatureFilterType.equal || fv.FilterType == ListedDetailedElementFeatureFilterType.different)
                            )
						{
							// opEq serves the true/false tests, and opNeq maps equal to IsNull and
							// different to IsNotNull. For value "2", an equal filter yields column
							// IS NULL and a different filter yields column IS NOT NULL.
							SSOperationType opEq = SSOperationType.EQ;
							SSOperationType opNeq = fv.FilterType == ListedDetailedElementFeatureFilterType.equal ?
								SSOperationType.IsNull : SSOperationType.IsNotNull;

							switch (fv.FilerValue[0].ToString())
							{
								// An equal filter yields column = false. A different filter yields
								// an Or of column IS NULL with a No comparison against false.
								case "0": //dowolny
									{
										if (fv.FilterType == ListedDetailedElementFeatureFilterType.equal)
											result = new CCondition(column, opEq, false);
										else
											result = new CCondition(SSLogic.Or, new ICondition[] {
												new CCondition(SSLogic.Or, column, SSOperationType.IsNull, System.DBNull.Value),
												new CCondition(SSLogic.Or, column, SSOperationType.No, false) });
									}
									break;

								// Same shape as case "0", with true in place of false.
								case "1": //z checkboxem
									{
										if (fv.FilterType == ListedDetailedElementFeatureFilterType.equal)
											result = new CCondition(column, opEq, true);
										else
											result = new CCondition(SSLogic.Or, new ICondition[] {
												new CCondition(SSLogic.Or, column, SSOperationType.IsNull, System.DBNull.Value),
												new CCondition(SSLogic.Or, column, SSOperationType.No, true) });
									}
									break;

								case "2": //bez umowy
									{
										result = new CCondition(column, opNeq, System.DBNull.Value);
									}
									break;

								// In presumed agreement mode a null column also counts, so the
								// condition becomes column null or false. Otherwise only column =
								// false matches.
								case "3": //bez domniemania
									{
                                        if (AgreementService.IsInPresumedAgreementMode())
                                        {
                                            var isNull = new CCondition(SSLogic.Or, column, SSOperationType.IsNull, System.DBNull.Value);
                                            var falseCondition = new CCondition(SSLogic.Or, column, SSOperationType.EQ, false);
                                            result = new CCondition(SSLogic.Or, new ICondition[] { isNull, falseCondition });
                                        }
                                        else
                                        {
                                            result = new CCondition(column, opEq, false);
                                        }
									}
									break;

                                // In presumed agreement mode the test moves to the contractor Guid
                                // column of the cached send dataset, which needs
                                // _PrepareCachedData to have run. Otherwise it tests column
                                // against null, as case "2" does.
                                case "4": //brak danych o wysyłkowych umowach
                                    {
                                        if (AgreementService.IsInPresumedAgreementMode())
                                        {
                                            result = new CCondition(sDSToSend.Contractors.GuidColumn, opNeq, DBNull.Value);
                                        }
                                        else
                                        {
                                            result = new CCondition(column, opNeq, System.DBNull.Value);
                                        }
                                    }
                                    break;

								// Any other value leaves result as it was.
								default:
									break;
							}
						}
					}
				}

			return result;
		}

		/// <summary>
		/// Fills the shared cache once under _cache_sds_lck. It loads both SubjectsDS instances,
		/// the classification table for each branch, the agreement documents type id and the
		/// recipient role element id. A non-null sDSToSend marks the cache as filled, so Initialize
		/// and Deinitialize force a reload by setting it to null.
		/// </summary>
		private static void _PrepareCachedData(){

			// The lock covers the if statement that follows it.
			lock (_cache_sds_lck)
			if(sDSToSend == null){
				sDSToSend = new SubjectsDS();
				sDSToReceive = new SubjectsDS();
	
				c7DTToSend = FClasifications.GetClasificationTable(new Symfonia.Common.Defs.CIdentifier(_Classif_SendingInvoicesAgreementsGUID));
				c7DTToReceive = FClasifications.GetClasificationTable(new Symfonia.Common.Defs.CIdentifier(_Classif_SendingInvoicesAgreementsGUID));

				PrilaDex.Documents.IDocumentsType dType; Symfonia.Common.Defs.CResult.Verify(PrilaDex.Documents.Services.FDocumentsTypes.GetDocumentsType(new Symfonia.Common.Defs.CIdentifier(_DocType_SendingInvoicesAgreementsGUID), out dType));
				FAKE_AgrrementTypeId = dType.Id.IntId;

				Symfonia.Common.StructTree.Struct.IElement roleElement; Symfonia.Common.Defs.CResult.Verify(FElements.GetElement(new Symfonia.Common.Defs.CIdentifier(_SubjectRoles_RecipientGUID), out roleElement));
				FAKE_RecipientRoleId = roleElement.Id.IntId;
			}
		}

		/// <summary>
		/// Builds and runs the contractor list query and returns a DREnumerable over the DAL
		/// reader, which callers dispose, as GetContractors and GetContractor do. Filters become
		/// feature conditions through featuresDataColumns, and a non-empty contractorIdentifiers
		/// list restricts the rows by Guid. The side table is left-joined, so contractors without a
		/// stored row still appear with null check data. An empty identifier list returns success
		/// with contractors null before touching the database; a null list applies no Guid
		/// restriction.
		/// </summary>
		internal static IResult _GetContractors(out Symfonia.Common.Defs.DREnumerable<CEdsContractor> contractors, List<IListedDetailedElementFeatureGroupValue> filters, List<System.Guid> contractorIdentifiers)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService._GetContractors");
			contractors = null;
			// Initialize must run first because featuresDataColumns and the cache reset come from
			// it.
			if (result.Check(ContractorService.Initialize()).Error) // initializacja tylko na wypadek wywolania tej funkcji bez uprzedniej inicializacji
				return result;
			if (result.Check(FClasifications.Initialize()).Error) // j.w.
				return result;
			if (contractorIdentifiers != null)
			{
				if (contractorIdentifiers.Count == 0)
					return result;
			}

			try
			{
				_PrepareCachedData();

				RepositoryContractorsDataSet ds = new RepositoryContractorsDataSet();
				// Columns come from the cached dataset, so the joins and the Guid condition use
				// the same table objects that the feature conditions were built for.
				SubjectsDS.ContractorsDataTable dtContractors = sDSToSend.Contractors;
				SubjectsDS.ElementsDataTable dtElements = sDSToSend.Elements;
				RepositoryContractorsDataSet.RepositoryContractorsDataTable dt = ds.RepositoryContractors;

				List<ICondition> dalConditions = new List<Symfonia.Common.DAL.ICondition>();
				ICondition featureConditions = null;

				// odfiltrowanie tylko zaznaczonych na liście do eksportu
				if(filters != null)
					result.CheckAndVerify(
					Tools.DALTools.PrepareFeaturesConditions(filters, featuresDataColumns, out featureConditions, 
						new DataTable[]{dtContractors})
					);

				//zbudowanie warunków ograniczajacych pobraną z serwera listę (z fetures)
				if (featureConditions != null)
					dalConditions.Add(featureConditions);

				//ograniczenie do wskazanych kontrahentów
				if (contractorIdentifiers != null && contractorIdentifiers.Count > 0)
				{
					// The In condition is built only for a non-empty list, since the empty case
					// has already returned above.
					dalConditions.Add(new CCondition(dtContractors.GuidColumn, SSOperationType.In, contractorIdentifiers));
				}

				List<IOrderedCol> orderByConditons = new List<IOrderedCol>();

				List<IJoinCriteria> dalJoinCriteria = new List<IJoinCriteria>();
				// Left outer join, so contractors without a side-table row are kept.
				dalJoinCriteria.Add(
					new CJoinCriteria(dtContractors.IdColumn, dt.ContractorIdColumn, SSJoinType.LeftOuter)
				);		
				List<IResultColumn> resultColumns = new List<IResultColumn>();
				// Aliased with the shared constants so that each row can be read by those names.
				resultColumns.Add(new CResultColumn(dt.LastCheckDateColumn, lastCheckDate));
                resultColumns.Add(new CResultColumn(dt.PoohContractorUUIDColumn, poohContractorUUID));
				
				DALDataReader reader = null;
				result.CheckAndVerify(FContractors.GetContractorsReader(out reader, -1,
					resultColumns,
					dalJoinCriteria, dalConditions, orderByConditons, null, null));

				// A null reader leaves contractors null, which the callers treat as no result.
				if (reader != null)
				{
					contractors = new DREnumerable<CEdsContractor>(reader, null, false, -1);
				}
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}

		/// <summary>
		/// Adds a left join from Elements to the extended attribute row named with
		/// ContractorAnonymizedFeature.ID, plus a condition on that row's Guid. By default the
		/// condition keeps only contractors without such a row. If the first group that contains
		/// the anonymized feature holds any value equal to "true" ignoring case, the condition
		/// keeps only contractors with the row and the method returns true. Groups after that first
		/// one are not examined. The join refers to dataSet.Elements, so the caller must already
		/// have joined Elements.
		/// </summary>
		private static bool _InjectAnonymizedCondition(
			SubjectsDS dataSet,
			List<IListedDetailedElementFeatureGroupValue> filters,
			List<ICondition> conds, List<IJoinCriteria> joins)
		{
			bool hasAnonymizedFilterApplied = false;
			CCondition cond = new CCondition(dataSet.ElementExAttributes.GuidColumn, SSOperationType.IsNull, DBNull.Value);

			if (filters != null)
				foreach (var fg in filters)
                {
                    var logic = fg.RequireAllValues ? SSLogic.And : SSLogic.Or;
                    var fconds = new List<ICondition>();

                    if (fg.FilterValues.Any(fv => fv.ParentFeature.Identifier == ContractorAnonymizedFeature.ID))
					{
                        var filterValue = fg.FilterValues.First(fv => fv.ParentFeature.Identifier == ContractorAnonymizedFeature.ID);
                        // Values are compared through ToString, so both a boolean true, whose text
                        // is "True", and the string "TRUE" match. Null values are skipped.
                        if (filterValue.FilerValue.Any(o => o != null && String.Compare(o.ToString(), "true", true) == 0))
						{
							cond = new CCondition(dataSet.ElementExAttributes.GuidColumn, SSOperationType.IsNotNull, DBNull.Value);
							hasAnonymizedFilterApplied = true;
						}
                        break;
					}
                }

			// The attribute name is matched against the Guid in "D" format, that is, hyphenated
			// and without braces.
			joins.Add(new CJoinCriteria(
				dataSet.Elements.ElementIdColumn, dataSet.ElementExAttributes.ElementIdColumn,
				SSJoinType.LeftOuter, new[] {
					new CCondition(dataSet.ElementExAttributes.NameColumn, SSOperationType.EQ, ContractorAnonymizedFeature.ID.ToString("D"))
				}
			));

			conds.Add(cond);
			return hasAnonymizedFilterApplied;
		}

		/// <summary>
		/// Builds the contractor list with per-contractor agreement objection flags in one join
		/// read. Contractors are inner-joined to their main element and left-joined to the side
		/// table. They are also left-joined to a send chain and a receive chain, each going through
		/// the subject link in the recipient role, the agreement document and the classification
		/// row. Feature filters, the identifier restriction, the objection filters and, for the EOD
		/// product line, the anonymized filter are added as conditions. Each result row becomes a
		/// ContractorShortListInfo, and the objection flags are null where no classification row
		/// joined.
		/// </summary>
		internal static IResult _GetContractorsShortInfo(out List<ContractorShortListInfo> contractors, List<IListedDetailedElementFeatureGroupValue> filters, List<System.Guid> contractorIdentifiers)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService._GetContractors");
			contractors = new List<ContractorShortListInfo>();
			try
			{
				// initializacja tylko na wypadek wywolania tej funkcji bez uprzedniej inicializacji
				if (result.Check(ContractorService.Initialize()).Error)
					return result;
				// j.w.
				if (result.Check(FClasifications.Initialize()).Error)
					return result;

				// Must run before the cached tables and the FAKE ids below are read.
				_PrepareCachedData();

				RepositoryContractorsDataSet ds = new RepositoryContractorsDataSet();
				SubjectsDS.ContractorsDataTable dtContratorsS = sDSToSend.Contractors;
				SubjectsDS.ElementsDataTable dtElementsS = sDSToSend.Elements;
				RepositoryContractorsDataSet.RepositoryContractorsDataTable dt = ds.RepositoryContractors;

				SubjectsDS.DocumentsSubjectsDataTable dtOcstSrPlS_2S = sDSToSend.DocumentsSubjects;
				SubjectsDS.DocumentsDataTable dtOc_TP2S = sDSToSend.Documents;
				SubjectsDS.DocumentsSubjectsDataTable dtOcstSrPlR_2S = sDSToReceive.DocumentsSubjects;
				SubjectsDS.DocumentsDataTable dtOc_TP2R = sDSToReceive.Documents;

				// dt1 becomes today at 23:59:59.997 and dt2 becomes today at 00:00:00.000. At
				// 14:30, for example, both fall on the same day. They are passed as the from and
				// to bounds, in that order.
				System.DateTime dt1 = SCTDateTime.Now;
				System.DateTime dt2 = SCTDateTime.Now;
				dt1 = new System.DateTime(dt1.Year, dt1.Month, dt1.Day, 23, 59, 59, 997);
				dt2 = new System.DateTime(dt2.Year, dt2.Month, dt2.Day, 0, 0, 0, 0);

				List<ICondition> dalConditions = new List<ICondition>();

				if(filters != null)
				{
					ICondition featureConditions = null;
					if(result.Check(Tools.DALTools.PrepareFeaturesConditions(filters, featuresDataColumns, out featureConditions, 
							new DataTable[]{dtContratorsS})).Error)
						return result;
					if(featureConditions != null)
						dalConditions.Add(featureConditions);
				}

				//ograniczenie do wskazanych kontrahentów
				if (contractorIdentifiers != null && contractorIdentifiers.Count > 0)
				{
					dalConditions.Add(new CCondition(dtContratorsS.GuidColumn, SSOperationType.In, contractorIdentifiers));
				}
				
				List<IOrderedCol> orderByConditons = new List<IOrderedCol>();

				List<IJoinCriteria> dalJoinCriteria = new List<IJoinCriteria>();

				//bieżące umowy sprzedaży
				List<int> documentsIdsSell = new List<int>();
				// Send-side ids use the Theirs and Both directions. A failure is recorded in
				// result, but the query still runs with whatever ids were collected.
				result.Check(_GetAgreementIdsForContractors(dt1, dt2, new Guid[] { DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Theirs.Guid, DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid }, out documentsIdsSell));
				//bieżące umowy zakupu
				List<int> documentsIdsBuy = new List<int>();
				// Receive-side ids use the My and Both directions and feed the receive chain.
				result.Check(_GetAgreementIdsForContractors(dt1, dt2, new Guid[] { DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.My.Guid, DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid }, out documentsIdsBuy));
				ICondition conditionS0;
				// An equality on -100 replaces the In condition when the id list is empty, so no
				// In condition is built over an empty list.
				if (documentsIdsSell.Count > 0)
					conditionS0 = new CCondition(dtOcstSrPlS_2S.DocumentIdColumn, SSOperationType.In, documentsIdsSell);
				else
					conditionS0 = new CCondition(dtOcstSrPlS_2S.DocumentIdColumn, SSOperationType.EQ, -100);
				ICondition conditionR0;
				if (documentsIdsBuy.Count > 0)
					conditionR0 = new CCondition(dtOcstSrPlR_2S.DocumentIdColumn, SSOperationType.In, documentsIdsBuy);
				else
					conditionR0 = new CCondition(dtOcstSrPlR_2S.DocumentIdColumn, SSOperationType.EQ, -100);

				#region join criteria
				// Inner join, so a contractor whose main element Guid has no Elements row is not
				// returned.
				dalJoinCriteria.Add(
					new CJoinCriteria(dtContratorsS.MainElementColumn, dtElementsS.GuidColumn, SSJoinType.Inner)
				);

				// From here on the joins are left outer, which keeps contractors that have no
				// side-table row or no agreements; their joined columns come back null.
				dalJoinCriteria.Add(
					new CJoinCriteria(dtContratorsS.IdColumn, dt.ContractorIdColumn, SSJoinType.LeftOuter)
				);

				//bieżące umowy sprzedaży
				dalJoinCriteria.Add(
					new CJoinCriteria(dtContratorsS.IdColumn, dtOcstSrPlS_2S.ContractorIdColumn, SSJoinType.LeftOuter, 
					new[] 
					{
						new CCondition(dtOcstSrPlS_2S.SubjectRoleIdColumn, FAKE_RecipientRoleId),
						conditionS0
					}
					)
				);
				dalJoinCriteria.Add(
					new CJoinCriteria(dtContratorsS.IdColumn, dtOcstSrPlR_2S.ContractorIdColumn, SSJoinType.LeftOuter, 
					new[] 
					{
						new CCondition(dtOcstSrPlR_2S.SubjectRoleIdColumn, FAKE_RecipientRoleId),
						conditionR0
					}
					)
				);

				// The type test sits in the left join's own conditions, so a document of another
				// type nulls this branch instead of removing the contractor.
				dalJoinCriteria.Add(
					new CJoinCriteria(dtOcstSrPlS_2S.DocumentIdColumn, dtOc_TP2S.IdColumn,
					SSJoinType.LeftOuter, new ICondition[]
					{
						new CCondition(dtOc_TP2S.TypeIdColumn, FAKE_AgrrementTypeId)
					})
				);
				dalJoinCriteria.Add(
					new CJoinCriteria(dtOcstSrPlR_2S.DocumentIdColumn, dtOc_TP2R.IdColumn,
					SSJoinType.LeftOuter, new ICondition[]
					{
						new CCondition(dtOc_TP2R.TypeIdColumn, FAKE_AgrrementTypeId)
					})
				);
				// Each branch takes its columns from its own classification table, so each join
				// uses distinct column objects.
				System.Data.DataColumn dimColSClasificationElementId = c7DTToSend.Columns[FClasifications.ClasificationElementIdColumnName];
				System.Data.DataColumn dimColRClasificationElementId = c7DTToReceive.Columns[FClasifications.ClasificationElementIdColumnName];
				System.Data.DataColumn cObjS = c7DTToSend.Columns[str_cdim_IsObjection];
				System.Data.DataColumn cAgDirectionS = c7DTToSend.Columns[str_cdim_AgreementsDirection];
				System.Data.DataColumn cActiveS = c7DTToSend.Columns[str_CDIM_DocActive];
				System.Data.DataColumn cConfirmedS = c7DTToSend.Columns[str_CDIM_DocConfirmed];
				System.Data.DataColumn cValidToS = c7DTToSend.Columns[str_cdim_DocValidTo];
				System.Data.DataColumn cValidFromS = c7DTToSend.Columns[str_cdim_DocValidFrom];
				System.Data.DataColumn cObjR = c7DTToReceive.Columns[str_cdim_IsObjection];
				System.Data.DataColumn cAgDirectionR = c7DTToReceive.Columns[str_cdim_AgreementsDirection];
				System.Data.DataColumn cActiveR = c7DTToReceive.Columns[str_CDIM_DocActive];
				System.Data.DataColumn cConfirmedR = c7DTToReceive.Columns[str_CDIM_DocConfirmed];
				System.Data.DataColumn cValidToR = c7DTToReceive.Columns[str_cdim_DocValidTo];
				System.Data.DataColumn cValidFromR = c7DTToReceive.Columns[str_cdim_DocValidFrom];
				CCondition joinCondOutS = new CCondition(
                    new[]{
                            new CCondition(cValidToS, SSOperationType.LE, dt2),
                            new CCondition(SSLogic.Or, cValidToS, SSOperationType.EQ, System.DBNull.Value)
                    });
				CCondition joinCondOutR = new CCondition(
                    new[]{
                            new CCondition(cValidToR, SSOperationType.LE, dt2),
                            new CCondition(SSLogic.Or, cValidToR, SSOperationType.EQ, System.DBNull.Value)
                    });
				// Applies the same active, confirmed and validity tests as
				// _GetAgreementIdsForContractors, but inside the left join, so contractors without
				// a matching classification row still appear.
				ICondition[] joinConditionsS = {
                    new CCondition(cActiveS, true),
                    new CCondition(cConfirmedS, true),
                    new CCondition(cValidFromS, SSOperationType.GE, dt1),
                        joinCondOutS
                    };
				ICondition[] joinConditionsR = {
                    new CCondition(cActiveR, true),
                    new CCondition(cConfirmedR, true), 
                    new CCondition(cValidFromR, SSOperationType.GE, dt1),
                        joinCondOutR
                    };
				dalJoinCriteria.Add(
					new CJoinCriteria(dtOc_TP2S.GuidColumn, dimColSClasificationElementId,
					SSJoinType.LeftOuter, joinConditionsS)
				);
				dalJoinCriteria.Add(
					new CJoinCriteria(dtOc_TP2R.GuidColumn, dimColRClasificationElementId,
					SSJoinType.LeftOuter, joinConditionsR)
				);
				#endregion join criteria

				// Each column is aliased with its own name or a constant, and the loop below reads
				// values by those names.
				List<IResultColumn> resultColumns = new List<IResultColumn>();
				resultColumns.Add(new CResultColumn(dtElementsS.ActiveColumn, dtElementsS.ActiveColumn.ColumnName));
				resultColumns.Add(new CResultColumn(dt.LastCheckDateColumn, lastCheckDate));
                resultColumns.Add(new CResultColumn(dt.PoohContractorUUIDColumn, poohContractorUUID));
				resultColumns.Add(new CResultColumn(cObjS, IsObjectionToSend));
				resultColumns.Add(new CResultColumn(cObjR, IsObjectionToReceive));
				resultColumns.Add(new CResultColumn(dtContratorsS.IdColumn, dtContratorsS.IdColumn.ColumnName));
				resultColumns.Add(new CResultColumn(dtContratorsS.GuidColumn, dtContratorsS.GuidColumn.ColumnName));
				resultColumns.Add(new CResultColumn(dtContratorsS.NameColumn, dtContratorsS.NameColumn.ColumnName));
				resultColumns.Add(new CResultColumn(dtContratorsS.ShortcutColumn, dtContratorsS.ShortcutColumn.ColumnName));
				resultColumns.Add(new CResultColumn(dtContratorsS.NIPColumn, dtContratorsS.NIPColumn.ColumnName));
				resultColumns.Add(new CResultColumn(dtContratorsS.PESELColumn, dtContratorsS.PESELColumn.ColumnName));
				resultColumns.Add(new CResultColumn(dtContratorsS.REGONColumn, dtContratorsS.REGONColumn.ColumnName));
				resultColumns.Add(new CResultColumn(dtContratorsS.NIP_UEColumn, dtContratorsS.NIP_UEColumn.ColumnName));

                // This call can throw for an Or group; the catch below records the error, and
                // contractors stays empty.
                var conditionSObj = _PrepareAgreementObjectionCondition(ContractorAgreementToSendFeature._identifier, cObjS, filters);
                if (conditionSObj != null)
                    dalConditions.Add(conditionSObj);

                var conditionRObj = _PrepareAgreementObjectionCondition(ContractorAgreementToReceiveFeature._identifier, cObjR, filters);
                if (conditionRObj != null)
                    dalConditions.Add(conditionRObj);

                // Stays null outside the EOD product line. Otherwise it records whether the
                // anonymized filter asked for anonymized contractors.
                bool? applyAnonymizedCond = null;
                if (FConfig.ConfigurationProductLine == EConfigurationProductLine.EOD)
                    applyAnonymizedCond = _InjectAnonymizedCondition(sDSToSend, filters, dalConditions, dalJoinCriteria);

                // Built only after every join has been added, including the anonymized one.
                CDALRequest request = DALMaker.MakeJoinReadRequest(dtContratorsS, resultColumns.ToArray(), dalJoinCriteria.ToArray(), dalConditions.ToArray(), null, null);
				IDALResult resultD = DALFExec.ExecuteCmd(request);
				// When the read does not succeed, nothing is added to contractors.
				if (resultD.Success)
				{
					System.Data.DataTable resultDt = resultD.ResultDataSet.Tables["LastJoinRead"];
					if (resultDt != null && resultDt.Rows.Count > 0)
					{
						foreach (DataRow dataRow in resultDt.Rows)
						{
                            bool? isObjToSend = null;
                            bool? isObjToReceive = null;
                            // The objection columns arrive as DBNull when no classification row
                            // joined. Any other value is parsed from its text.
                            if(dataRow[IsObjectionToSend] != DBNull.Value)
							{
								isObjToSend = Boolean.Parse(dataRow[IsObjectionToSend].ToString());
							}
                            if (dataRow[IsObjectionToReceive] != DBNull.Value)
                            {
                                isObjToReceive = Boolean.Parse(dataRow[IsObjectionToReceive].ToString());
                            }

							// DBNull text columns become empty strings through ToString, while Id,
							// Guid and Active are cast directly.
							contractors.Add(new ContractorShortListInfo(
								new CIdentifier((int)dataRow[dtContratorsS.IdColumn.ColumnName], (Guid)dataRow[dtContratorsS.GuidColumn.ColumnName]),
								dataRow[dtContratorsS.ShortcutColumn.ColumnName].ToString(), dataRow[dtContratorsS.NameColumn.ColumnName].ToString(),
								dataRow[dtContratorsS.NIPColumn.ColumnName].ToString(), dataRow[dtContratorsS.NIP_UEColumn.ColumnName].ToString(), dataRow[dtContratorsS.REGONColumn.ColumnName].ToString(), dataRow[dtContratorsS.PESELColumn.ColumnName].ToString(),
								(bool)dataRow[dtElementsS.ActiveColumn.ColumnName],
								isObjToSend, isObjToReceive, applyAnonymizedCond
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
        #endregion private methods

        #region public methods

        public static IListedDetailedElementType GetSubjectElementType()
        {
            return new ContractorElementType(false, true);
        }

        /// <summary>
        /// Materializes every contractor matching the filters into a list. The list is empty when
        /// nothing matches or the reader is null. The using block disposes the enumerable even if
        /// adding an item throws.
        /// </summary>
        public static Symfonia.Common.Defs.IResult GetContractors(out List<PrilaDex.DocumentsSystem.IRepositoryContractor> contractors,
            List<IListedDetailedElementFeatureGroupValue> filters)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.GetContractors");
			contractors = new List<PrilaDex.DocumentsSystem.IRepositoryContractor>();

			try
			{
				Symfonia.Common.Defs.DREnumerable<CEdsContractor> cons = null;
				if (!result.Check(_GetContractors(out cons, filters, null)).Success)
					return result;
				if (cons == null)
					return result;
				using (cons)
				{
					foreach (CEdsContractor item in cons)
					{
						contractors.Add(item);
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
        /// Dispatches on the GetElementsBehaviour flags. AllowBatch opens the contractors UI and
        /// returns an empty list. NoUIRequestMaxOneElement fetches without UI and returns zero or
        /// one hit directly, but with more hits it adds AllowSingleSelect and falls through to the
        /// picker. Without AllowSingleSelect a plain fetch is returned; otherwise the picker is
        /// shown, with multi-select unless NoMultiSelect is set. Example: three matches under
        /// NoUIRequestMaxOneElement end in the picker.
        /// </summary>
        public static Symfonia.Common.Defs.IResult GetContractors(out List<IRepositoryContractor> contractors,
            List<IListedDetailedElementFeatureGroupValue> filters,
            GetElementsBehaviour bhv)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.GetContractors");
			contractors = new List<IRepositoryContractor>();

			try
			{
                var allContractors = (bhv & GetElementsBehaviour.AllElements) != 0;
                // Set when the VisibleSubskarzyciel flag is absent, unlike its two neighbours,
                // which are set when their flag is present.
                var inclSubskarzycieli = (bhv & GetElementsBehaviour.VisibleSubskarzyciel) == 0;
                var inclRejestrPodmiotow = (bhv & GetElementsBehaviour.VisibleRejestrPodmiotow) != 0;

                if ((bhv & GetElementsBehaviour.AllowBatch) != 0)
                {
                    result.Check(
                        ContractorWizardService.ShowContractorsFromUI(filters, allContractors,
                            inclSubskarzycieli, inclRejestrPodmiotow));
                    return result;
                }

                if ((bhv & GetElementsBehaviour.NoUIRequestMaxOneElement) != 0)
                {
                    result.Check(GetContractors(out contractors, filters));
                    if (result.Error) return result;
                    if (contractors.Count > 1)
                        bhv |= GetElementsBehaviour.AllowSingleSelect;
                    else
                        return result;
                }

                if ((bhv & GetElementsBehaviour.AllowSingleSelect) == 0)
					return GetContractors(out contractors, filters);

				// The list from the earlier fetch is replaced by the picker's selection.
				result.Check(
				    ContractorWizardService.GetContractorsFromUI(out contractors, filters,
				        (bhv & GetElementsBehaviour.NoMultiSelect) == 0, allContractors, null));
			}
			catch (Exception exc) { result.Add(exc); }
			return result;
		}

		/// <summary>
		/// Reports whether no other contractor uses the shortcut. The trimmed shortcut is matched
		/// with Like and rows with contractorGuid are excluded, so passing Guid.Empty checks
		/// against all contractors. isFree stays true when the query fails, and also when the
		/// shortcut is null, because the Trim exception is caught.
		/// </summary>
		public static Symfonia.Common.Defs.IResult CheckContractorShortcutIsFree(string contractorShortcut, Guid contractorGuid, out bool isFree)
		{
			isFree = true;
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.GetContractor");
			try
			{
				SubjectsDS.ContractorsDataTable contractorsDataTable = new SubjectsDS.ContractorsDataTable();

				List<ICondition> dalConditions = new List<ICondition>();
				dalConditions.Add(new CCondition(contractorsDataTable.ShortcutColumn, SSOperationType.Like, contractorShortcut.Trim()));
				dalConditions.Add(new CCondition(contractorsDataTable.GuidColumn, SSOperationType.No, contractorGuid));

				CDALRequest request = new CDALRequest(contractorsDataTable, dalConditions.ToArray());
				result.Check(DALFExec.ExecuteCmd(request));
				if (result.Success && contractorsDataTable.Count > 0)
					isFree = false;
			}
			catch (Exception exc) { result.Add(exc); }
			return result;
		}

		/// <summary>
		/// Looks up one contractor by Guid through _GetContractors and returns the first row, or
		/// null when none matches.
		/// </summary>
		public static Symfonia.Common.Defs.IResult GetContractor(out IRepositoryContractor contractor, Guid contractorId)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.GetContractor");
			contractor = null;
			try
			{
				List<Guid> cs = new List<Guid>();
				cs.Add(contractorId);
				Symfonia.Common.Defs.DREnumerable<CEdsContractor> cons = null;
				if (!result.Check(_GetContractors(out cons, null, cs)).Success)
					return result;
				if (cons == null)
					return result;
				using (cons)
				{
					foreach (CEdsContractor item in cons)
					{
						contractor = item;
						break;
					}
				}
			}
			catch (Exception exc) { result.Add(exc); }
			return result;
		}

		/// <summary>
		/// Flips Active on each contractor's data and saves it immediately, so each contractor must
		/// be a CEdsContractor. Saving stops at the first error, and no transaction is opened here,
		/// so earlier saves stay in place.
		/// </summary>
		public static IResult InvertActivity(List<IRepositoryContractor> contractors)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.InvertActivity");
			try
			{
				if (result.Check(ContractorService.Initialize()).Error) // initializacja tylko na wypadek wywolania tej funkcji bez uprzedniej inicializacji
					return result; 

				foreach (IRepositoryContractor ccon in contractors)
				{
					CEdsContractor con = ccon as CEdsContractor;
					con.ContractorData.Active = !con.ContractorData.Active;
					if (result.Check(Symfonia.Common.Subjects.Contractors.FContractors.SaveContractor(con.ContractorData)).Error)
						return result;
				}
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}

        /// <summary>
        /// Returns the id and Guid of each row whose NIP, compared through a CExpression of type
        /// Concat built with "-" and "", equals nip. The list is empty when no row matches or the
        /// read fails.
        /// </summary>
        public static Symfonia.Common.Defs.IResult GetContractorsIds(string nip, out List<Symfonia.Common.Defs.IIdentifier> contractorsIds)
        {
            Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.GetContractorId");
            contractorsIds = new List<Symfonia.Common.Defs.IIdentifier>();
            try
            {
                RepositoryContractorsDataSet ds = new RepositoryContractorsDataSet();

                IResultColumn[] cols = new IResultColumn[]
                    {
                        new CResultColumn(ds.Contractors.IdColumn, ds.Contractors.IdColumn.ColumnName),
                        new CResultColumn(ds.Contractors.GuidColumn, ds.Contractors.GuidColumn.ColumnName),
                        new CResultColumn(ds.Contractors.NIPColumn, ds.Contractors.NIPColumn.ColumnName)
                    };

                IJoinCriteria[] joinCrit = new IJoinCriteria[0];
                
                List<ICondition> conditions = new List<ICondition>();
                conditions.Add(new CCondition(new CExpression(ExpressionType.Concat, "-", ""), ds.Contractors.NIPColumn, SSOperationType.EQ, nip));

                DataTable resultDT = new DataTable();

                IDALResult resultDal = DALFExec.ExecuteCmd(DALMaker.MakeJoinReadRequest(ds.RepositoryContractors, cols, joinCrit, conditions.ToArray(), null, null));
                result.Add(resultDal);
                if (result.Success)
                {
                    resultDT = resultDal.ResultDataSet.Tables["LastJoinRead"];
                    foreach (DataRow row in resultDT.Rows)
                    {
                        Symfonia.Common.Defs.IIdentifier identifier = new Symfonia.Common.Defs.CIdentifier((int)row[ds.Contractors.IdColumn.ColumnName], (Guid)row[ds.Contractors.GuidColumn.ColumnName]);
                        contractorsIds.Add(identifier);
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
        /// Decides whether every listed contractor has its split payment attribute either absent or
        /// holding the int text of Yn.No or Yn.Ignore. theyAreAble is true only when the number of
        /// counted rows equals contractorsIds.Count. Example: three ids, where two rows lack the
        /// attribute and one holds another value, give 2 against 3, so the result is false. A null
        /// or empty list returns false at once.
        /// </summary>
        public static Symfonia.Common.Defs.IResult AreTheyAllAble2SplitPayment(List<Symfonia.Common.Defs.IIdentifier> contractorsIds, out bool theyAreAble)
        {
            Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.AreTheyAllAble2SplitPayment");
            theyAreAble = false;
            if (contractorsIds == null || contractorsIds.Count == 0)
                return result;
            try
            {
                SubjectsDS ds = new SubjectsDS();

                IResultColumn[] cols = new IResultColumn[]
                    {
                        new CResultColumn(ds.Contractors.IdColumn, ds.Contractors.IdColumn.ColumnName),
                        new CResultColumn(ds.ElementExAttributes.StringValueColumn, ds.ElementExAttributes.StringValueColumn.ColumnName)
                    };

                // The attribute is left-joined and filtered by Title, so a contractor without it
                // still yields one row, with a null value.
                IJoinCriteria[] joinCrit = new IJoinCriteria[]
                    {
                        new CJoinCriteria( ds.Contractors.MainElementColumn, ds.Elements.GuidColumn, SSJoinType.Inner ),
                        new CJoinCriteria( ds.Elements.ElementIdColumn, ds.ElementExAttributes.ElementIdColumn, SSJoinType.LeftOuter
                            , new CCondition(ds.ElementExAttributes.TitleColumn, SSOperationType.EQ, SplitPaymentAttrName )
                        )
                    };

                List<ICondition> conditions = new List<ICondition>();

                // An identifier with a non-empty Guid is matched by Guid only, and one with an
                // empty Guid is matched by IntId when that is positive. Null entries and entries
                // with neither still count in contractorsIds.Count.
                Guid[] guids = (from i in contractorsIds
                                  where (i != null && i.GuidId != Guid.Empty)
                                  select i.GuidId).ToArray();
                int[] ints = (from i in contractorsIds
                                where (i != null && i.GuidId == Guid.Empty && i.IntId > 0)
                                select i.IntId).ToArray();

                CCondition cond = null, cond0 = null, cond1 = null;
                // When both kinds of identifier are present, the condition becomes Guid In guids
                // Or Id In ints.
                if (guids.Length != 0) cond0 = cond = new CCondition(ds.Contractors.GuidColumn, SSOperationType.In, guids);
                if (ints.Length != 0)
                {
                    if (cond == null) cond = cond1 = new CCondition(ds.Contractors.IdColumn, SSOperationType.In, ints);
                    else cond = new CCondition(new ICondition[] { cond0, new CCondition(SSLogic.Or, ds.Contractors.IdColumn, SSOperationType.In, ints) });
                }

                conditions.Add(cond);
                
                CDALRequest req = DALMaker.MakeJoinReadRequest(ds.Contractors, cols, joinCrit, conditions.ToArray(), null, null);
                // Distinct rows prevent duplicate joins from counting a contractor twice.
                req.ResultModifier = Symfonia.Common.DAL.ResultSetModifiers.DistinctRows;
                IDALResult resultDal = DALFExec.ExecuteCmd(req);

                result.Add(resultDal);
                int theyAreAbleCounter = 0;
                // The attribute value is stored as text, so it is compared against these enum
                // members cast to int and rendered as strings.
                string noString = ((int)Yn.No).ToString();
                string ignoreString = ((int)Yn.Ignore).ToString();

                if (result.Success)
                {
                    using (var reader = resultDal.DataReader)
                    {
                        // Column 1 is the StringValue column from cols, and a null there means the
                        // contractor has no split payment attribute.
                        while (reader.Read())
                            if ((reader.IsDBNull(1) || reader.GetString(1) == noString) || (reader.GetString(1) == ignoreString)) theyAreAbleCounter++;
                    }
                    theyAreAble = (theyAreAbleCounter == contractorsIds.Count);
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

		/// <summary>
		/// Deletes contractors inside one TransScope after checking the Remove right. For each
		/// contractor, other documents add an error through AddAndVerify. Agreement documents
		/// require the user's yes and are then removed under a permission scope for agreements
		/// management. The side-table rows and then the contractor itself are removed last.
		/// scope.Complete runs only after the whole loop succeeds, so any early return leaves the
		/// scope uncompleted.
		/// </summary>
		public static Symfonia.Common.Defs.IResult DeleteContractors(List<IRepositoryContractor> contractors)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.DeleteContractors");
			if (result.Check(ContractorService.Initialize()).Error) // initializacja tylko na wypadek wywolania tej funkcji bez uprzedniej inicializacji
				return result; 
			try
			{
				if (result.Add(Tools.SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(Symfonia.Common.Subjects.Contractors.FContractors.OperationsGuids.Remove)))
					.Error)
					return result;
				using (TransScope scope = new TransScope())
				{
					foreach (IRepositoryContractor item in contractors)
					{
						int cont = 0;
						// Counts this contractor's documents of every type other than the sending
						// invoices agreements type.
						if (result.Check(FDocuments.GetDocumentsCount(out cont, new ICondition[]{
								new DocumentsCondition(PrilaDex.Documents.DocumentDataColumn.Contractor, item.Identifier),
								new DocumentsCondition(PrilaDex.Documents.DocumentDataColumn.TypeGuid, SSOperationType.No, DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid)})
							).Error)
						{
							return result;
						}
						if (cont > 0)
							result.AddAndVerify(new System.Exception(SubjectTextResource.ContractorWithDocuments));

                        int contAgrN = 0;
						// Counts only this contractor's sending invoices agreements.
						if (result.Check(FDocuments.GetDocumentsCount(out contAgrN, new ICondition[]{
								new DocumentsCondition(PrilaDex.Documents.DocumentDataColumn.Contractor, item.Identifier),
								new DocumentsCondition(PrilaDex.Documents.DocumentDataColumn.TypeGuid, DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid)})
							).Error)
						{
							return result;
						}
						if (contAgrN > 0)
						{
							// One agreement selects the singular message and more select the
							// plural one; the contractor's shortcut fills the format placeholder.
							string text = contAgrN == 1 ? SubjectTextResource.DeleteContractorHasAgreement : SubjectTextResource.DeleteContractorHasAgreements;
							text = String.Format(text, item.Shortcut);
							// A no answer returns before scope.Complete, so the removals already
							// done for earlier contractors in the loop are not completed either.
							if (MessengerResult.No == Messenger.AskYesNo(text))
								return result;

							SCTIterator<Document> outAgrNs = null;
							if (result.Check(FDocuments.GetDocuments(out outAgrNs, new ICondition[]{
									new DocumentsCondition(DocumentDataColumn.Contractor, item.Identifier),
									new DocumentsCondition(DocumentDataColumn.TypeGuid, DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid)})
								).Error)
							{
								return result;
							}

							List<IIdentifier> documentsIdsListN = new List<IIdentifier>();
							if (outAgrNs != null)
							{
								using (outAgrNs)
									foreach (DBDocument agr in outAgrNs) documentsIdsListN.Add(agr.Id);
							}
							// The permission scope covers only the removal call.
							using (PermissionScope pr = Tools.SecurityManager.CreatePermissionScope(new CIdentifier(FContractors.OperationsGuids.Remove),
								  PermissionData.EDF_Permission_AgreementsManagement))
							{
								if (result.Check(FDocuments.RemoveDocuments(documentsIdsListN.ToArray())).Error)
									return result;
							}
						}
						if (result.Check(RemoveRepositoryContractorData(item.Id)).Error) // usun czas aktualizacji z kontrahenta
							return result;

						if (result.Check(FContractors.RemoveContractor(item.Id)).Error) // usun samego kontrahenta
							return result;
					}
					// Reached only when no step returned early.
					if (result.Success)
						scope.Complete();
				}
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}

		/// <summary>
		/// Upserts the side-table row for one contractor in the same way as
		/// SaveRepositoryContractorData, except that the check date is always set from
		/// lastCheckData. A null poohContractorUUID clears the UUID column.
		/// </summary>
		public static IResult ActualizePoohContractorCheckingData(Symfonia.Common.Defs.IIdentifier contractorId, DateTime lastCheckData, System.Nullable<Guid> poohContractorUUID)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.SaveRepositoryContractorData");
			try
			{
				RepositoryContractorsDataSet.RepositoryContractorsDataTable dt = new RepositoryContractorsDataSet.RepositoryContractorsDataTable();
				RepositoryContractorsDataSet.RepositoryContractorsRow row = dt.NewRepositoryContractorsRow();

				IDALResult dalResult = DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(dt,
					new CCondition(dt.ContractorIdColumn, contractorId.IntId)));

				if (result.Check(dalResult).Error)
				{
					return result;
				}
				if (dt.Rows.Count > 0)
				{
					foreach (RepositoryContractorsDataSet.RepositoryContractorsRow item in dt)
					{
						item.LastCheckDate = lastCheckData;

                        if (poohContractorUUID.HasValue)
                        {
                            item.PoohContractorUUID = poohContractorUUID.Value;
                        }
                        else
                        {
                            item.SetPoohContractorUUIDNull();
                        }
					}
				}
				else
				{
					row.Guid = System.Guid.NewGuid();
					row.ContractorId = contractorId.IntId;
					row.LastCheckDate = lastCheckData;
                    if (poohContractorUUID.HasValue)
                    {
                        row.PoohContractorUUID = poohContractorUUID.Value;
                    }
                    else
                    {
                        row.SetPoohContractorUUIDNull();
                    }

					dt.Rows.Add(row);
				}

				result.Check(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", dt)));
				if (!result.Success)
				{
					return result;
				}
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}

		/// <summary>
		/// Stamps lastCheckData on every side-table row and adds rows, each with a fresh Guid and a
		/// null UUID, for contractors that have none. Those contractors are found by a left join
		/// with IsNull on the side table's ContractorId. All changes go out in one save command.
		/// Example: ten contractors with seven stored rows end with ten rows, all carrying
		/// lastCheckData.
		/// </summary>
		public static IResult ActualizeAllPoohContractorCheckingData(DateTime lastCheckData)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.SaveRepositoryContractorData");
			try
			{
				RepositoryContractorsDataSet ds = new RepositoryContractorsDataSet();
				// dt collects the rows to save, while ds only supplies the columns for the join
				// query.
				RepositoryContractorsDataSet.RepositoryContractorsDataTable dt = new RepositoryContractorsDataSet.RepositoryContractorsDataTable();

				IDALResult dalResult = DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(dt));
				if (result.Check(dalResult).Error)
					return result;

				if (dt.Rows.Count > 0)
				{
                    foreach (RepositoryContractorsDataSet.RepositoryContractorsRow item in dt)
					{
                        item.LastCheckDate = lastCheckData;
                    }
                }
				IResultColumn[] cols = new IResultColumn[]
					{
						new CResultColumn(ds.Contractors.IdColumn, ds.Contractors.IdColumn.ColumnName),
						new CResultColumn(ds.RepositoryContractors.ContractorIdColumn, ds.RepositoryContractors.ContractorIdColumn.ColumnName )
					};

				IJoinCriteria[] joinCrit = new IJoinCriteria[] {
					new CJoinCriteria(ds.Contractors.IdColumn, ds.RepositoryContractors.ContractorIdColumn, SSJoinType.LeftOuter )
				};
				ICondition[] conds = new ICondition[]{
					new CCondition(ds.RepositoryContractors.ContractorIdColumn, SSOperationType.IsNull, System.DBNull.Value) //dodaj tylko brakujace
				};

				IDALResult resultDal = DALFExec.ExecuteCmd(
					DALMaker.MakeJoinReadRequest(ds.RepositoryContractors, cols, joinCrit, conds, null, null)
					);

				result.Add(dalResult);
				// New rows are added only when the checks so far succeeded, but the save below
				// runs either way.
				if (result.Success)
				{
					System.Data.DataTable resultDt = resultDal.ResultDataSet.Tables["LastJoinRead"];
					if (resultDt != null && resultDt.Rows.Count > 0)
					{
						foreach (System.Data.DataRow dataRow in resultDt.Rows)
						{
							RepositoryContractorsDataSet.RepositoryContractorsRow row = dt.NewRepositoryContractorsRow();
							row.Guid = System.Guid.NewGuid();
							row.LastCheckDate = lastCheckData;
                            row.SetPoohContractorUUIDNull();
							row.ContractorId = (int)dataRow[ds.Contractors.IdColumn.ColumnName];
							dt.Rows.Add(row);
						}
					}
				}

				result.Check(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", dt)));
				if (!result.Success)
					return result;
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}

		/// <summary>
		/// Runs the permission and field checks of SaveContractor without saving anything. For a
		/// stored contractor it checks the Edit right, checks the Activity right when Active
		/// changes, copies the edited fields onto the stored contractor and validates it. If the
		/// Guid is not found, validation runs on the contractor's own data unless
		/// ContractorSaveValidateSkipScope is on. A contractor with an empty Identifier only passes
		/// the Edit check.
		/// </summary>
		public static Symfonia.Common.Defs.IResult ValidateContractor(IRepositoryContractor contractor)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.ValidateContractor");
			bool newContractor = false;
			var guid = contractor.Identifier;
			if (System.Guid.Empty == contractor.Identifier) newContractor = true;
				Symfonia.Common.Defs.IIdentifier id = null;
			try
			{
				if (result.Add(Tools.SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(Symfonia.Common.Subjects.Contractors.FContractors.OperationsGuids.Edit)))
					.Error)
					return result;
                // contractor must be a CEdsContractor. Its ContractorData is validated when no
                // stored contractor is found.
                Contractor contrac = (contractor as CEdsContractor).ContractorData;
				using (TransScope scope = new TransScope())
				{
					if (!newContractor)
					{
						IContractor cont;
						if (result.Add(Symfonia.Common.Subjects.Contractors.FContractors.GetContractor(new CIdentifier(contractor.Identifier), out cont))
							.Error)
							return result;

						if (cont != null)
						{
							if (cont.Active != contractor.Active)
							{ // wymaga dodatkowych uprawnien
								if (result.Add(Tools.SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(Symfonia.Common.Subjects.Contractors.FContractors.OperationsGuids.Activity)))
									.Error)
									return result;
							}
							id = cont.Id;
							_AssignExistingContractorParams(contractor, ref cont);
							result.Add(Symfonia.Common.Subjects.Contractors.FContractors.ValidateContractor(cont));
						}
						if (id == null)
						{
							if(ContractorSaveValidateSkipScope.IsOn())
							{
								return result;
							}
							result.Add(Symfonia.Common.Subjects.Contractors.FContractors.ValidateContractor(contrac));
						}
					}
					if (result.Success)
					{
						scope.Complete();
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
		/// Copies the editable fields of contractor onto existingContractor. It first creates the
		/// contact, postal address and tele/IT contact objects when they are missing, so the nested
		/// assignments have a target. The split payment value is written as a short into the
		/// extended attribute named SplitPaymentAttrName, updating it when present and adding it
		/// otherwise. Exceptions are caught into the returned result.
		/// </summary>
		private static IResult _AssignExistingContractorParams(IRepositoryContractor contractor, ref IContractor existingContractor)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.AssignExistingContractorParams");
			try
			{
				if (existingContractor.Contact == null)
					existingContractor.Contact = new CContact();
				if (existingContractor.Contact.MainPostOfficeAddress == null)
					existingContractor.Contact.MainPostOfficeAddress = new CPostOfficeAddress();
				if (existingContractor.Contact.MainTeleITContact == null)
					existingContractor.Contact.MainTeleITContact = new CTeleITContact();
				existingContractor.Shortcut = contractor.Shortcut;
				existingContractor.Name = contractor.Name;
				existingContractor.Active = contractor.Active;
				existingContractor.NIP = contractor.NIP;
				existingContractor.NIP_UE = contractor.NIPUE;
				existingContractor.REGON = contractor.REGON;
				existingContractor.PESEL = contractor.PESEL;
				existingContractor.Contact.MainPostOfficeAddress.Street = contractor.Street;
				existingContractor.Contact.MainPostOfficeAddress.HouseNo = contractor.HouseNumber;
				existingContractor.Contact.MainPostOfficeAddress.ApartmentNo = contractor.FlatNumber;
				existingContractor.Contact.MainPostOfficeAddress.PostCode = contractor.PostalCode;
				existingContractor.Contact.MainPostOfficeAddress.Place = contractor.City;
				existingContractor.Contact.MainPostOfficeAddress.Province = contractor.Province;
				existingContractor.Contact.MainPostOfficeAddress.Country = contractor.Country;
				existingContractor.Contact.MainPostOfficeAddress.Commune = contractor.Commune;
				existingContractor.Contact.MainPostOfficeAddress.District = contractor.District;
				existingContractor.Contact.MainPostOfficeAddress.PostOffice = contractor.PostOffice;
				existingContractor.Contact.MainPostOfficeAddress.PostOfficeBox = contractor.PostOfficeBox;
				existingContractor.Contact.MainTeleITContact.Email1 = contractor.Email;
				existingContractor.Contact.MainTeleITContact.Telephone1 = contractor.Phone;
				existingContractor.BankingInfo = contractor.BankingInfo;
				existingContractor.VATPayerActive = contractor.VatPayerActive;
				existingContractor.VIES = contractor.VIES;

				var attr = existingContractor.Element.ExtendedAttributes.FirstOrDefault(x => x.Name == SplitPaymentAttrName);
				if (attr != null)
				{
					attr.Value = (short)contractor.SplitPayment;
				}
				else
				{
					existingContractor.Element.AddExtendedAttribute(SplitPaymentAttrName, SplitPaymentAttrName, (short)contractor.SplitPayment, true);
				}
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}

		/// <summary>
		/// Saves a contractor and its side-table data in one TransScope. A non-empty Identifier
		/// loads the stored contractor, checks the Activity right if Active changed, copies the
		/// fields, corrects and saves the contractor, and copies its Id back. An empty Identifier,
		/// or a Guid that is not found, saves the contractor's own data after validation and asks
		/// the user to confirm when validation fails. The side-table row is then upserted, and
		/// FortePoohService checks the contractor when its LastCheckDate is null or before today.
		/// </summary>
		public static Symfonia.Common.Defs.IResult SaveContractor(IRepositoryContractor contractor)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.AddNewContractor");
			bool newContractor = false;
			var guid = contractor.Identifier;
			if (System.Guid.Empty == contractor.Identifier) newContractor = true;
			Symfonia.Common.Defs.IIdentifier id = null;

			try
			{
				if (result.Add(Tools.SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(Symfonia.Common.Subjects.Contractors.FContractors.OperationsGuids.Edit))).Error)
					return result;

				Contractor contrac = (contractor as CEdsContractor).ContractorData;
				// CorrectContractor is applied to the incoming data here, and again to the stored
				// contractor after the fields are copied.
				Symfonia.Common.Subjects.Contractors.FContractors.CorrectContractor(contrac);
 
				using (TransScope scope = new TransScope())
				{
					if (!newContractor)
					{
						IContractor cont;
						if (result.Add(Symfonia.Common.Subjects.Contractors.FContractors.GetContractor(new CIdentifier(contractor.Identifier), out cont)).Error)
							return result;

						if (cont != null)
						{
							if (cont.Active != contractor.Active)
							{ // wymaga dodatkowych uprawnien
								if (result.Add(Tools.SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(Symfonia.Common.Subjects.Contractors.FContractors.OperationsGuids.Activity)))
									.Error)
									return result;
							}
							id = cont.Id;
							_AssignExistingContractorParams(contractor, ref cont);
							Symfonia.Common.Subjects.Contractors.FContractors.CorrectContractor(cont);
							if (result.Add(Symfonia.Common.Subjects.Contractors.FContractors.SaveContractor(cont)).Error)
								return result;
							CEdsContractor ceCont = contractor as CEdsContractor;
							if (ceCont != null)
							{
								// SaveRepositoryContractorData keys by contractor.Id, so the
								// stored id is copied back before that call.
								ceCont.Id = cont.Id;
							}
						}
					}
					if (id == null)
					{
						// Validation is skipped while ContractorSaveValidateSkipScope is on.
						if(ContractorSaveValidateSkipScope.IsOn() || Symfonia.Common.Subjects.Contractors.FContractors.ValidateContractor(contrac).Success)
						{
							if (result.Add(Symfonia.Common.Subjects.Contractors.FContractors.SaveContractor(contrac)).Error)
								return result;
						}
						else
						{
							// Answering no returns without completing the scope.
							if(MessengerResult.Yes == Messenger.AskYesNo("Wystapił błąd podczas walidacji danych.\nCzy na pewno chcesz zapisać kontrahenta?"))
							{
								if (result.Add(Symfonia.Common.Subjects.Contractors.FContractors.SaveContractor(contrac)).Error)
									return result;
							}
							else
								return result;
						}
					}

					// Runs after the contractor itself is saved, because the side-table row is
					// keyed by the contractor's int id.
					if (result.Add(SaveRepositoryContractorData(contractor)).Error)
						return result;
					// For example, a LastCheckDate of yesterday triggers the check, while today's
					// date skips it. A failed check returns before scope.Complete.
					if((contractor.LastCheckDate == null) || contractor.LastCheckDate < System.DateTime.Today)
					{
					    if (result.Check(FortePoohService.CheckContractor(contractor)).Error)
						    return result;
					}

					if (result.Success)
					{
						scope.Complete();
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
		/// Builds four predefined filter sets. The first shows all contractors with no filter; the
		/// other three each use a ContractorAgreementToSendFilter on equal, with objection false,
		/// true and null. Every call creates new Guids, so the set identifiers differ from one call
		/// to the next.
		/// </summary>
		public static Symfonia.Common.Defs.IResult GetPredefinedFilters(out List<IListedDetailedElementFeatureFilterSet> list)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.GetPredefinedFilters");
			list = new List<IListedDetailedElementFeatureFilterSet>();
			try
			{
				// Pierwsza lista w cb ma być pusta
				list.Add(new SimpleListedDetailedElementFeatureFilterSet(System.Guid.NewGuid(), SubjectTextResource.AllContractors,
					new ContractorElementType(false)));

				SimpleListedDetailedElementFeatureFilterSet filterSet = new SimpleListedDetailedElementFeatureFilterSet(System.Guid.NewGuid(), SubjectTextResource.WithAgreementForSend,
					new ContractorElementType(true));
				filterSet.AddFilterValue(new BaseListedDetailedElementFeatureFilterGroup(
					true/*requireOnlyOneValue*/, new ContractorAgreementToSendFilter(true/*equal*/, false/*without objection*/)));
				list.Add(filterSet);

				filterSet = new SimpleListedDetailedElementFeatureFilterSet(System.Guid.NewGuid(), SubjectTextResource.WithObjectionForSend,
					new ContractorElementType(true));
				filterSet.AddFilterValue(new BaseListedDetailedElementFeatureFilterGroup(
					true/*requireOnlyOneValue*/, new ContractorAgreementToSendFilter(true/*equal*/, true/*objection*/)));
				list.Add(filterSet);

				filterSet = new SimpleListedDetailedElementFeatureFilterSet(System.Guid.NewGuid(), SubjectTextResource.WithoutActiveAgreement,
					new ContractorElementType(true));
				filterSet.AddFilterValue(new BaseListedDetailedElementFeatureFilterGroup(
					true/*requireOnlyOneValue*/, new ContractorAgreementToSendFilter(true/*equal*/, null/*any objection*/)));
				list.Add(filterSet);
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}

		/// <summary>
		/// Parses the XML schema from the ContractorFilters resource, encoded as UTF-8, and passes
		/// it with the XML text to ValidateXmlFilter, which fills list. list stays null when
		/// reading the schema throws.
		/// </summary>
		public static Symfonia.Common.Defs.IResult GetFilterByXml(string xmlFilter, out List<PrilaDex.IListedDetailedElementFeatureGroupValue> list)
		{
			Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("ContractorService.GetFilterByXml");
			list = null;
			try
			{
				XmlSchema schema = null;

				using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(PrilaDex.Resources.PublicImageResource.ContractorFilters)))
				{
					// The schema is read completely while the memory stream is still open.
					schema = XmlSchema.Read(XmlReader.Create(stream), null);
				}

				if (result.Check(Tools.ListedDetailedXmlFilterService.ValidateXmlFilter(new ContractorElementType(false), schema, xmlFilter, out list)).Error)
					return result;
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}

		#endregion public methods
	}
}
