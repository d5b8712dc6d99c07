/*
 * Reads and writes city dictionary entries through a new ITradeDbContext obtained from the
 * injected factory on each call, so no context or tracked entity outlives a method. Reads go
 * through the Cities set, while Save and RemoveByID work on STElements rows. Save first finds the
 * cities element kind by a fixed Guid and stores that kind's ElementKindId on the row it writes.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class CityRepository : ICityRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public CityRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public List<City> GetAll()
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // Only active cities are returned, sorted by Title; GetById applies no such
                // filter, so an inactive city can still be fetched by its Id, and it returns null
                // when none matches.
                return db.Cities.Where(x => x.IsActive == true)
                                .OrderBy(x => x.Title)
                                .ToList();
            }
        }

        public City GetById(int id)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                return db.Cities.Where(x => x.Id == id).FirstOrDefault();
            }
        }

        public void Save(City city)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // The cities dictionary kind must exist; without it there is no ElementKindId to
                // assign, so the save stops with an exception before anything is written.
                StElementKind elementKind = db.STElementKinds.FirstOrDefault(x => x.Guid == PrilaDex.Handel.Interfaces.Consts.ElementKinds.CitiesDictionaryGuid);
                if (elementKind == null)
                {
                    throw new Exception(string.Format("Nie znaleziono elementu o Guid {0} w tabeli STElementKinds", PrilaDex.Handel.Interfaces.Consts.ElementKinds.CitiesDictionaryGuid.ToString()));
                }

                // Finds the lowest existing Position among city elements; when there are none, a
                // placeholder with Position 0 stands in, so the first city ever saved gets -1.
                StElements firstElement = db.STElements.Where(x => x.ElementKindId == elementKind.ElementKindId)
                                                       .OrderBy(x => x.Position)
                                                       .FirstOrDefault();
                if (firstElement == null)
                {
                    firstElement = new StElements { Position = 0 };
                }

                StElements element = new StElements();
                element.Title = city.Title;
                element.Shortcut = city.Shortcut;
                element.Active = city.IsActive;
                element.ElementKindId = elementKind.ElementKindId;
                // New cities go in front of all others: with a lowest Position of 5 the new row
                // gets 4.
                element.Position = firstElement.Position - 1;
                element.Guid = city.Guid;

                // A nonzero Id means an existing row: it is attached as Modified, so SaveChanges
                // overwrites every mapped column with the values set here and keeps the caller's
                // Position instead of the computed one; an Id of 0 inserts a new row.
                if (city.Id != 0)
                {
                    element.ElementId = city.Id;
                    element.Position = city.Position;
                    db.STElements.Attach(element);
                    db.Entry(element).State = EntityState.Modified;
                }
                else
                {
                    db.STElements.Add(element);
                }
                db.SaveChanges();
            }
        }

        public void Remove(City city)
        {
            RemoveByID(city.Id);
        }

        public void RemoveByID(int cityId)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // A stub holding only the key is attached and then removed, so the delete is
                // issued without loading the row first.
                StElements element = new StElements { ElementId = cityId };
                db.STElements.Attach(element);
                db.STElements.Remove(element);
                db.SaveChanges();
            }
        }
    }
}
