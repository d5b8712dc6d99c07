/*
 * Serves the unit-of-measure dictionary as UnitOfMeasure objects, read through FElements under the
 * UnitOfMeasurementsDictionaryGuid element kind. The first read through UnitOfMeasuresSource fills
 * an in-memory list and subscribes ClearCacheOnChangedElement, so a change notification drops the
 * list and the next read rebuilds it. Lookups return made-up units with Id 0 instead of null. Save
 * and Delete call FElements directly and leave the cached list as it is, and Dispose removes the
 * subscription while a list is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.BusinessLayer.Entities;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// Repozytorium jednostek miary.
    /// </summary>
    public class UnitOfMeasurementRepository : IUoMRepository, IDisposable
	{
        /// <summary>
        /// Null means the list is not loaded yet or has been invalidated. GetAll hands out this
        /// same list instance, so changes a caller makes to it show up in later lookups.
        /// </summary>
        private List<UnitOfMeasure> cachedUnitOfMeasuresList;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public UnitOfMeasurementRepository()
        {            
        }

        /// <summary>
        /// Change handler for the dictionary kind. It only nulls the cache and returns a new
        /// CResult named after this method, and the next read does the reload.
        /// </summary>
        private IResult ClearCacheOnChangedElement(object sender, ElementChangedEventArgs args)
        {
            CResult result = new CResult(nameof(UnitOfMeasurementRepository) + "." + nameof(ClearCacheOnChangedElement));
            cachedUnitOfMeasuresList = null;
            return result;
        }
        protected List<UnitOfMeasure> UnitOfMeasuresSource
        {
            get
            {
                // Loading and subscribing happen together, on every read that finds the cache
                // null.
                if (cachedUnitOfMeasuresList == null)
                {
                    LoadUnitOfMeasuresToCache();
                    FElements.RegisterForElementChanged(Interfaces.Consts.ElementKinds.UnitOfMeasurementsDictionaryGuid, ClearCacheOnChangedElement);                    
                }
                return cachedUnitOfMeasuresList;    
            }
        }
        private void LoadUnitOfMeasuresToCache()
        {
            // The list is assigned before elements are fetched, so an empty dictionary still
            // leaves a non-null list and is not fetched again until a change event clears it.
            cachedUnitOfMeasuresList = new List<UnitOfMeasure>();
            DREnumerable<CElement> elements;
            FElements.GetElements(new CIdentifier(Interfaces.Consts.ElementKinds.UnitOfMeasurementsDictionaryGuid), out elements);
            foreach (CElement e in elements)
            {
                // Each element maps to one unit, with its integer id taken from IntId.
                cachedUnitOfMeasuresList.Add(new UnitOfMeasure()
                {
                    Shortcut = e.Shortcut,
                    Description = e.Description,
                    Id = e.Id.IntId,
                    IsActive = e.Active
                });
            }
        }
        public List<UnitOfMeasure> GetAll()
        {
            return UnitOfMeasuresSource;
        }

        public UnitOfMeasure GetById(int id)
        {
            // An unknown id never gives null. For example, GetById(999) with no such unit returns
            // a new unit with shortcut szt and Id 0.
            UnitOfMeasure unitOfMeasure = UnitOfMeasuresSource.FirstOrDefault(x => x.Id == id);
            if(unitOfMeasure == null)
            {
                unitOfMeasure = new UnitOfMeasure() { Shortcut = "szt", Description = "sztuki", Id = 0 };
            }
            return unitOfMeasure;

        }

        public UnitOfMeasure GetByShortcut(string shortcut)
        {
            // The comparison is exact and case-sensitive. A missing shortcut such as kg gives a
            // new unit with that shortcut, description nieznane and Id 0, while null or empty
            // gives the szt default instead.
            UnitOfMeasure unitOfMeasure = UnitOfMeasuresSource.FirstOrDefault(x => x.Shortcut == shortcut);
            if (unitOfMeasure == null)
            {
                if (string.IsNullOrEmpty(shortcut))
                {
                    unitOfMeasure = new UnitOfMeasure() { Shortcut = "szt", Description = "sztuki", Id = 0 };
                }
                else
                {
                    unitOfMeasure = new UnitOfMeasure() { Shortcut = shortcut, Description = "nieznane", Id = 0 };
                }
                

            }

            return unitOfMeasure;

        }

        public void Save(UnitOfMeasure unitOfMeasure)
        {
            CElement UnitOfMeasurementElement = new CElement()
            {
                Shortcut = unitOfMeasure.Shortcut,
                Description = unitOfMeasure.Description,
                Active = unitOfMeasure.IsActive,
                ElementKind = new CIdentifier(Interfaces.Consts.ElementKinds.UnitOfMeasurementsDictionaryGuid)
            };
            // The id is read back from the element after SaveElement, which is how the caller's
            // object gets its id. The cached list is not updated here, so the new unit appears in
            // lookups only once the cache is cleared and rebuilt.
            FElements.SaveElement(UnitOfMeasurementElement);
            unitOfMeasure.Id = UnitOfMeasurementElement.Id.IntId;
        }

        public void Delete(int id)
        {
            // Like Save, this leaves cachedUnitOfMeasuresList untouched.
            FElements.RemoveElement(new CIdentifier(id, Guid.Empty));
            
        }

        #region IDisposable

        private bool disposedValue = false;
        /// <summary>
        /// Odwołanie dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {                    
                    // A non-null cache is taken as the sign that the handler is subscribed, so
                    // unsubscribing depends on it.
                    if (cachedUnitOfMeasuresList != null)
                    {
                        FElements.UnRegisterForElementChanged(Interfaces.Consts.ElementKinds.UnitOfMeasurementsDictionaryGuid, ClearCacheOnChangedElement);
                        cachedUnitOfMeasuresList = null;
                    }

                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Nie zmieniaj tego kodu. Umieść kod czyszczenia w metodzie Dispose(bool disposing) powyżej.
            Dispose(true);
        }
        #endregion
    }
}
