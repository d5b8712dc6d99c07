using System;
using System.Linq;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// The declaration patterns (FK.wzoryDeklaracji: kind, the first and last period "yyyy-MM" it is in force) and
    /// their fields (FK.wzoryDeklaracjiPola). A field is stored under its form item's number times ten plus 1000
    /// (item 12 is 1120), as the declarations' data are.
    /// </summary>
    public class DeclarationPatternsRepository : IDeclarationPatternsRepository
    {
        public DeclarationPatternFieldDTO ReadDeclarationField(int declarationId, int declarationField) => FkSql.Query(
            "SELECT wzor, pole, typ, wlasciwosci, atrybut FROM FK.wzoryDeklaracjiPola WHERE wzor = @p0 AND pole = @p1",
            r => new DeclarationPatternFieldDTO
            {
                DeclarationId = r.Get<int>("wzor"),
                FieldNumber = r.Get<int>("pole"),
                Type = r.Get<int>("typ"),
                ExtendedProperties = r.Get<string>("wlasciwosci"),
                Attribute = r.Get<int>("atrybut"),
            }, declarationId, declarationField).FirstOrDefault();

        public int ReadDeclarationPatternIdForPeriod(string declarationType, string period) => Convert.ToInt32(FkSql.Scalar(
            "SELECT ISNULL((SELECT TOP 1 id FROM FK.wzoryDeklaracji WHERE typ = @p0 AND okresOd <= @p1 AND (okresDo IS NULL OR okresDo >= @p1) ORDER BY okresOd DESC), 0)",
            declarationType, period));

        /// <summary>Form item n is stored as n * 10 + 1000; a stored number that is no item's gives null.</summary>
        public int? ConvertDeclarationField(int declarationField, bool toStored)
        {
            if (toStored)
                return declarationField > 0 ? declarationField * 10 + 1000 : (int?)null;
            return declarationField > 1000 && declarationField % 10 == 0 ? (declarationField - 1000) / 10 : (int?)null;
        }
    }
}
