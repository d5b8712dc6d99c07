/*
 * Reads the elements of the CN code dictionary from the Symfonia structure tree, which is
 * identified by the dictionary GUID constant, and turns each element into a CnCode DTO for callers
 * of ICnCodesRepository.
 */
using System;
using System.Collections.Generic;
using Symfonia.Common.StructTree.Struct;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using PrilaDex.Handel.Interfaces.Consts;
using Symfonia.Common.StructTree;
using Symfonia.Common.Defs;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class CnCodesRepository : ICnCodesRepository
    {
        public CnCode GetById(int id)
        {
            throw new NotImplementedException();
        }

        public CnCode GetByShortcut(string shortcut)
        {
            throw new NotImplementedException();
        }

        public List<CnCode> GetAll()
        {
            // Each call builds a new list, so a dictionary with no elements gives an empty list
            // and never null.
            List<CnCode> list = new List<CnCode>();
            
            DREnumerable<CElement> elements;
            
            // FElements fills the enumerable through the out parameter, so elements can only be
            // used after this call.
            Symfonia.Common.StructTree.Struct.FElements.GetElements(new CIdentifier(ElementKinds.CnCodesDictionaryGuid), out elements);

            foreach (CElement element in elements)
            {
                // Only the shortcut, the description and the integer form of the element id are
                // copied.
                list.Add(new CnCode
                {
                    Shortcut = element.Shortcut,
                    Description = element.Description,
                    Id = element.Id.IntId
                });
            }

            return list;
        }

        public void Save(CnCode code)
        {
            throw new NotImplementedException();
        }

        public void Delete(int id)
        {
            throw new NotImplementedException();
        }

    }
}
