/*
 * Reads codes from the structure-tree dictionary identified by
 * ElementKinds.PKWiUCodesDictionaryGuid. Only GetAll is implemented; every other member throws
 * NotSupportedException, so the repository is read-only.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Consts;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class PKWiUCodesRepository : IPKWiUCodesRepository
    {
        public PKWiUCode GetById(int id)
        {
            throw new NotSupportedException();
        }

        public PKWiUCode GetByShortcut(string shortcut)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a new list on each call. Each element's Shortcut, Description and integer id are
        /// copied into a PKWiUCode.
        /// </summary>
        public List<PKWiUCode> GetAll()
        {
            List<PKWiUCode> dest = new List<PKWiUCode>();
            Symfonia.Common.Defs.DREnumerable<Symfonia.Common.StructTree.Struct.CElement> items;
            Symfonia.Common.StructTree.Struct.FElements.GetElements(new Symfonia.Common.Defs.CIdentifier(ElementKinds.PKWiUCodesDictionaryGuid), out items);
            foreach (Symfonia.Common.StructTree.Struct.CElement el in items)
            {
                dest.Add(new PKWiUCode()
                {
                    Shortcut = el.Shortcut,
                    Description = el.Description,
                    Id = el.Id.IntId
                });
            }
            return dest;
        }

        public void Save(PKWiUCode code)
        {
            throw new NotSupportedException();
        }

        public void Delete(int id)
        {
            throw new NotSupportedException();
        }
    }
}
