/*
 * Stores offer document kinds in the trade database and reassigns kinds to offer documents. Every
 * write opens its own short-lived context from the factory, saves and disposes it, and only then
 * publishes a notice through the update subscription inside the dispatcher wrapper, so a database
 * exception skips the notice. Add, Update and Delete all publish one shared notice for the
 * OfferDocumentKinds table, while both SetKinds overloads publish a Save notice for
 * OfferDocuments. Reads return entities whose context is already disposed when the method returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.Dal.Repositories
{
	/// <summary>
	/// Repozytorium obsługujące rodzaje dokumentów handlowych [HM].[OfferDocumentKinds]
	/// </summary>
	public class OfferDocumentKindsRepository :
		IOfferDocumentKindsRepository, ICardIndexKindRepository<OfferDocumentKind>
	{
		private readonly ITradeDbContextFactory _tradeDbContextFactory;

		private readonly IDispatcherWrapper _dispatcherWrapper;

		private readonly IBasUpdateSubscription _basUpdate;

		/// <summary>
		/// Built once in the constructor and reused by Add, Update and Delete, so all three publish
		/// the same notice marked as an Update.
		/// </summary>
		private readonly BasUpdateInfoEx _updateKindsBasUpdateInfo;

		public OfferDocumentKindsRepository( ITradeDbContextFactory tradeDbContextFactory, IDispatcherWrapper dispatcherWrapper, IBasUpdateSubscription basUpdate )
		{
			_tradeDbContextFactory = tradeDbContextFactory;
			_dispatcherWrapper = dispatcherWrapper;
			_basUpdate = basUpdate;
			// Marks the notice as a local change to OfferDocumentKinds and stores the Update
			// operation's integer value, as text, under the "typ" key.
			_updateKindsBasUpdateInfo = new BasUpdateInfoEx( new BasUpdateInfo { isLocalChange = true, TableName = "OfferDocumentKinds" } ) { [ "typ" ] = ( ( int )OperationType.Update ).ToString() };
		}

		/// <see cref="IOfferDocumentKindsRepository.Add"/>
		public void Add( OfferDocumentKind offerDocumentKind )
		{
			using ( ITradeDbContext context = _tradeDbContextFactory.Create() )
			{
				context.OfferDocumentKinds.Add( offerDocumentKind );
				context.SaveChanges();
			}

			// Runs after the using block, so the notice goes out only once SaveChanges has
			// succeeded.
			_dispatcherWrapper.Invoke( () =>
			{
				_basUpdate.Publish( _updateKindsBasUpdateInfo );
			} );
		}

		/// <see cref="IOfferDocumentKindsRepository.Update"/>
		public void Update( OfferDocumentKind offerDocumentKind )
		{
			using ( ITradeDbContext context = _tradeDbContextFactory.Create() )
			{
				// Loads the row by Id; only the fields copied below are overwritten and all others
				// keep their stored values.
				var entity = context.OfferDocumentKinds.SingleOrDefault( x => x.Id == offerDocumentKind.Id );
				if ( entity == null )
				{
					throw new InvalidOperationException( "Nie można zaktualizować nieistniejącego rodzaju dokumentu." );
				}
				entity.CardName = offerDocumentKind.CardName;
				entity.DocumentBaseType = offerDocumentKind.DocumentBaseType;
				entity.DocumentType = offerDocumentKind.DocumentType;
				entity.DocumentSeries = offerDocumentKind.DocumentSeries;
				entity.PaymentRegistryId = offerDocumentKind.PaymentRegistryId;
				entity.PaymentFormId = offerDocumentKind.PaymentFormId;
				entity.PriceTypeId = offerDocumentKind.PriceTypeId;
				entity.PriceKind = offerDocumentKind.PriceKind;
				entity.Currency = offerDocumentKind.Currency;
				entity.Marker = offerDocumentKind.Marker;
				entity.DepartmentId = offerDocumentKind.DepartmentId;
				context.SaveChanges();
			}

			_dispatcherWrapper.Invoke( () =>
			{
				_basUpdate.Publish( _updateKindsBasUpdateInfo );
			} );
		}

		/// <see cref="IOfferDocumentKindsRepository.Delete"/>
		public void Delete( int id )
		{
			// The kind with Id 1 is the predefined one, listed first by GetAll, and it is refused
			// before any database access.
			if ( id == 1 )
			{
				throw new InvalidOperationException( "Nie można usunąć predefiniowanego rodzaju dokumentu." );
			}
			using ( ITradeDbContext context = _tradeDbContextFactory.Create() )
			{
				var entity = context.OfferDocumentKinds.SingleOrDefault( o => o.Id == id );
				if ( entity == null )
				{
					// Deleting an Id that does not exist does nothing, and the early return also
					// skips the notice.
					return;
				}
				// Removal is refused while any offer document still refers to this kind through
				// KindId.
				if ( context.OfferDocuments.Any( x => x.KindId == id ) )
				{
					throw new InvalidOperationException( "Rodzaj dokumentu jest aktualnie używany i nie można go usunąć." );
				}
				context.OfferDocumentKinds.Remove( entity );
				context.SaveChanges();
			}

			_dispatcherWrapper.Invoke( () =>
			{
				_basUpdate.Publish( _updateKindsBasUpdateInfo );
			} );
		}

		/// <see cref="IOfferDocumentKindsRepository.GetAll"/>
		public List<OfferDocumentKind> GetAll()
		{
			using ( ITradeDbContext context = _tradeDbContextFactory.Create() )
			{
				// False sorts before true, so Id 1 comes first and the rest follow by CardName;
				// for example, Ids 3 "B", 1 "Z" and 2 "A" come back as 1, 2, 3.
				return context.OfferDocumentKinds.OrderBy( x => x.Id != 1 ).ThenBy( x => x.CardName ).ToList();
			}
		}

		/// <see cref="IOfferDocumentKindsRepository.GetById"/>
		public OfferDocumentKind GetById( int id )
		{
			using ( ITradeDbContext context = _tradeDbContextFactory.Create() )
			{
				return context.OfferDocumentKinds.SingleOrDefault( x => x.Id == id );
			}
		}
		
		/// <see cref="IOfferDocumentKindsRepository.GetByName"/>
		public OfferDocumentKind GetByName( string name )
		{
			using ( ITradeDbContext context = _tradeDbContextFactory.Create() )
			{
				// Matches CardName without regard to case; SingleOrDefault returns null when
				// nothing matches and throws when two or more rows match.
				return context.OfferDocumentKinds.SingleOrDefault( x => String.Compare( x.CardName, name, StringComparison.OrdinalIgnoreCase ) == 0 );
			}
		}

		/// <see cref="ICardIndexKindRepository{T}.SetKinds(System.Collections.Generic.IEnumerable{int},int)"/>
		public void SetKinds( IEnumerable<int> CardItemIds, int kindId )
		{
			using ( ITradeDbContext context = _tradeDbContextFactory.Create() )
			{
				// Loads each offer document whose Id is in the list and sets its KindId in memory
				// before a single SaveChanges; an empty list changes nothing, but the notice is
				// still published.
				context.Set<OfferDocument>().Where( x => CardItemIds.Contains( x.Id ) ).ForEach( x => { x.KindId = kindId; } );
				context.SaveChanges();
			}

			_dispatcherWrapper.Invoke( () =>
			{
				// Carries Id 0 and the Save operation for the OfferDocuments table, because here
				// the documents' rows changed, not the kinds.
				_basUpdate.Publish( "OfferDocuments", 0, OperationType.Save );
			} );
		}

		/// <see cref="ICardIndexKindRepository{T}.SetKinds(PrilaDex.App.Interfaces.Lists.ICardIndexQueryFilter,int)"/>
		public void SetKinds( PrilaDex.App.Interfaces.Lists.ICardIndexQueryFilter query, int kindId )
		{
			using ( ITradeDbContext context = _tradeDbContextFactory.Create() )
			{
				string flt = query.PrepareSqlSubquery();
				// When the filter text is null or empty no UPDATE runs, but the notice below is
				// still published.
				if ( !String.IsNullOrEmpty( flt ) )
				{
					string sql = "UPDATE [HM].[OfferDocuments] SET [KindId] = @kindId WHERE " + flt;
					context.Database.ExecuteSqlCommand( sql, new System.Data.SqlClient.SqlParameter( "@kindId", kindId ) );
				}
			}

			_dispatcherWrapper.Invoke( () =>
			{
				_basUpdate.Publish( "OfferDocuments", 0, OperationType.Save );
			} );
		}
	}
}
