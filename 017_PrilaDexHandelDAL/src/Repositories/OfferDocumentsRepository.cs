/*
 * Reads, deletes, issues and locks offer documents, mixing Entity Framework queries, raw SQL and
 * stored procedures in the HM schema. DeleteById goes through a metadata DTO: it reads the offer,
 * locks it unless told not to, runs the delete procedure, records history for issued offers and
 * unlocks in a finally block. Issuing calls a stored procedure and calls itself again while the
 * failure names a specific unique index on the document number. Application locks are created and
 * released through a LockContext taken from the caller's WorkingContext.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Common.Controls.Grids.Helpers;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.DTO.Documents;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.RepositoryContexts;
using PrilaDex.Handel.Interfaces.Repositories.Offers;
using PrilaDex.Handel.Interfaces.Services.History;

namespace PrilaDex.Handel.Dal.Repositories
{
	/// <summary>
	/// Repozytorium wykorzystywane do poprawnego działania OfferDocumentDataSource.
	/// </summary>
	public class OfferDocumentsRepository	: 
		IOfferDocumentsRepository
	{
		#region Fields

		private readonly TradeDbContextFactory _tradeDbContextFactory;

		/// <summary>
		/// Both dependencies are Lazy, so the DTO factory and the history service are created only
		/// when DeleteById first uses them.
		/// </summary>
		private readonly Lazy<IMetadataDTOFactory> _metadataDTOFactory;

		private readonly Lazy<IEntityHistoryService> _entityHistoryService;

		#endregion Fields

		#region Constructors

		public OfferDocumentsRepository( TradeDbContextFactory tradeDbContextFactory, Lazy<IMetadataDTOFactory> metadataDTOFactory,
			Lazy<IEntityHistoryService> entityHistoryService )
		{
			_tradeDbContextFactory = tradeDbContextFactory;
			_metadataDTOFactory = metadataDTOFactory;
			_entityHistoryService = entityHistoryService;
		}

		#endregion Constructors

		#region IOfferDocumentsRepository Members

		/// <see cref="IOfferDocumentsRepository.GetContactIdsWithOffers" />
		public IEnumerable<int> GetContactIdsWithOffers( IEnumerable<int> contactIds )
		{
			// The input is materialised once, so the sequence is enumerated a single time and the
			// query filters against a fixed list; each matching contact Id is returned once, and
			// empty input gives an empty result.
			var contactIdList = contactIds.ToList();

			using ( ITradeDbContext context = _tradeDbContextFactory.Create() )
			{
				var result = context.OfferDocuments
					.Where( o => o.ContactId.HasValue )
					.Select( o => o.ContactId.Value )
					.Distinct()
					.Where( o => contactIdList.Contains( o ) )
					.ToList();

				return result;
			}
		}

		/// <see cref="IOfferDocumentsRepository.DeleteById" />
		public bool DeleteById( int id, bool ignoreLock = false )
		{
			bool deleteResult = false;

			PrilaDex.Handel.Interfaces.Metadata.DTO.OfferDocument offerDocument = _metadataDTOFactory.Value.Empty<PrilaDex.Handel.Interfaces.Metadata.DTO.OfferDocument>();
			// A read error is thrown before any lock is taken, so nothing is left to release.
			if ( offerDocument.Read( id, null ).IsError )
			{
				throw new Exception( string.Format( "Błąd odczytu oferty o identyfikatorze {0}", id ) );
			}

			if ( !ignoreLock )
			{
				// Both null and false mean the lock was not obtained.
				bool? lockResult = offerDocument.Lock();

				if ( lockResult == null || lockResult == false )
				{
					throw new Exception( "Dane opisujące ofertę są edytowane przez innego użytkownika systemu" );
				}
			}

			try
			{
				SqlParameter spId = new SqlParameter( "Id", id );

				using ( ITradeDbContext context = _tradeDbContextFactory.Create() )
				{
					// The result is true only when the procedure reports at least one affected
					// row.
					deleteResult = context.Database.ExecuteSqlCommand( "EXEC [HM].[OfferDocument_Delete] @Id", spId ) > 0;

					// IsIssued comes from the DTO read before deletion, so history is written only
					// for offers that had been issued.
					if ( offerDocument.IsIssued.Value )
					{
						_entityHistoryService.Value.UpdateHistoryForDocumentDeletion( offerDocument );
					}
				}
			}
			finally
			{
				// Unlocks only if this call took the lock, and does so even when the delete or the
				// history update throws.
				if ( !ignoreLock )
				{
					offerDocument.UnLock();
				}
			}

			return deleteResult;
		}

		/// <see cref="IOfferDocumentsRepository.SetOfferDocumentIssued" />
		public void SetOfferDocumentIssued( int id, int userId, bool setNumberInSeries )
		{
			// Starts with 5 retries, so a single call can run the issuing procedure up to six
			// times.
			SetOfferDocumentIssued( id, userId, 5, setNumberInSeries );
		}

		/// <see cref="IOfferDocumentsRepository.GetById" />
		public PrilaDex.Handel.BusinessLayer.Entities.OfferDocument GetById( int id )
		{
			using ( ITradeDbContext context = _tradeDbContextFactory.Create() )
			{
				// Returns null when no offer has this Id.
				var result = context.OfferDocuments.FirstOrDefault( o => o.Id == id );
				return result;
			}
		}

		/// <see cref="IOfferDocumentsRepository.GetOfferDocumentLock" />
		public IAppLock GetOfferDocumentLock( WorkingContext workingContext, int documentId, LockModes lockMode = LockModes.Exclusive )
		{
			// CreateAppLock reports success as a bool; a lock object is returned only on success,
			// otherwise null.
			bool found = workingContext.Resolve( () => new LockContext() ).CreateAppLock( Tables.OF, documentId, lockMode );

			if ( found )
			{
				return new OfferDocumentLock( documentId, LockResources.AppLock, lockMode );
			}

			return null;
		}

		/// <see cref="IOfferDocumentsRepository.ReleaseOfferDocumentLocks" />
		public void ReleaseOfferDocumentLocks( WorkingContext workingContext, IEnumerable<IAppLock> appLocks )
		{
			var lockContext = workingContext.Resolve( () => new LockContext() );

			foreach ( IAppLock appLock in appLocks )
			{
				var offerDocumentLock = appLock as OfferDocumentLock;
				// Locks of any other type are skipped, so only offer document locks are released
				// here.
				if ( offerDocumentLock != null )
				{
					lockContext.ReleaseAppLock( appLock.ResourceType, appLock.ResourceId, appLock.LockMode );
				}
			}
		}

		/// <see cref="IOfferDocumentsRepository.ExistsDocumentWithLaterIssueDate" />
		public bool ExistsDocumentWithLaterIssueDate( DateTime issueDate, string documentNumerationShortcut )
		{
			using ( ITradeDbContext context = _tradeDbContextFactory.Create() )
			{
				// Counts only offers in the same numeration that have a non-null issue date
				// strictly later than the given one.
				return context.OfferDocuments.Any(
					o => o.DocumentNumerationShortcut == documentNumerationShortcut && o.IssueDate != null && o.IssueDate > issueDate );
			}
		}

		public bool OfferDocumentUsePeriodicPrice( int offerId, DateTime? date )
		{
			// A null date, or one below the SQL Server datetime minimum, is clamped to that
			// minimum so the datetime parameter stays in range.
			if ( date == null || ( DateTime )date < ( DateTime )SqlDateTime.MinValue )
				date = ( DateTime )SqlDateTime.MinValue;

			using ( var tradeDbContext = new TradeDbContext() )
			{
				// Returns true when at least one position's product has an active HM.CK row whose
				// date range contains @date; a null start or end bound acts as open, because
				// IsNull substitutes @date itself.
				return tradeDbContext.Database.SqlQuery<IsDocumentSerieResult>( @"select top 1 1 as Ok 
						from HM.OfferPositions ofp
						inner join HM.CN on cn.idpm = ofp.ProductId
						inner join HM.CK on CK.id = CN.idck and CK.aktywny = 1 and @date between IsNull(CK.dataod, @date) and IsNull(CK.datado, @date) 
						where ofp.DocumentId = @id",
					new SqlParameter( "date", SqlDbType.DateTime ) { Value = date },
					new SqlParameter( "id", SqlDbType.Int ) { Value = offerId } ).ToList().Any();
			}
		}

		#endregion IOfferDocumentsRepository Members

		#region Private Methods

		private void SetOfferDocumentIssued( int id, int userId, int repeatNo, bool setNumberInSeries )
		{
			try
			{
				using ( ITradeDbContext context = _tradeDbContextFactory.Create() )
				{
					SqlParameter spId = new SqlParameter()
					{
						ParameterName = "@id",
						DbType = DbType.Int32,
						Direction = ParameterDirection.Input,
						Value = id
					};
					SqlParameter spUserId = new SqlParameter()
					{
						ParameterName = "@userId",
						DbType = DbType.Int32,
						Direction = ParameterDirection.Input,
						Value = userId
					};
					SqlParameter spSetNumberInSeries = new SqlParameter()
					{
						ParameterName = "@setNumberInSeries",
						DbType = DbType.Boolean,
						Direction = ParameterDirection.Input,
						Value = setNumberInSeries
					};

					context.Database.ExecuteSqlCommand( "exec HM.SetOfferDocumentIssued @id, @userId, @setNumberInSeries", spId, spUserId, spSetNumberInSeries );
				}
			}
			catch ( Exception e )
			{
				// Only the outer exception's Message is checked for the index name; each conflict
				// on that index retries with one fewer attempt (repeatNo 5, 4 … 0), and after that
				// the error is rethrown.
				if ( e.Message.Contains( "IDX_OfferDocuments_DocumentNumber_IsIssued" ) )
				{
					if ( repeatNo > 0 )
					{
						SetOfferDocumentIssued( id, userId, repeatNo - 1, setNumberInSeries );
					}
					else
					{
						throw;
					}
				}
				else
				{
					// Any other failure propagates at once, without a retry.
					throw;
				}
			}
		}
		
		#endregion Private Methods
	}
}
