/*
 * Fetches price calculation factors by running the stored procedure HM.api_GetPriceFactores in a
 * short-lived pricing context, with all lookup values passed as SQL parameters.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using PrilaDex.Handel.DAL;
using PrilaDex.Handel.Interfaces.DTO.Pricings;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;

namespace PrilaDex.Handel.Dal.Repositories.Pricing
{
    public class PriceRepository: IPriceRepository
    {
        public List<PriceCalculationFactor> GetPriceCalculationFactors(PriceCalculationParameters parameters)
        {
            using (var dbContext = new PricingDbContext())
            {
                // SQL Server datetime cannot hold values earlier than SqlDateTime.MinValue. A
                // missing or earlier date is therefore raised to that minimum before it is sent.
                // This changes the caller's parameters object.
                if (parameters.Date == null || parameters.Date < SqlDateTime.MinValue.Value)
                    parameters.Date = SqlDateTime.MinValue.Value;
                
                // The procedure call below passes these parameters by position. Their order in the
                // exec text must match the order of the procedure's parameters, while the names
                // only bind each placeholder to its value.
                object[] spParams =
                {
                    new SqlParameter("@priceType", parameters.PriceTypeId),
                    new SqlParameter("@productId", parameters.ProductId),
                    new SqlParameter("@productKindId", parameters.ProductKindId),
                    new SqlParameter("@contractorId", parameters.ContractorId),
                    new SqlParameter("@contractorKindId", parameters.ContractorKindId),
                    new SqlParameter("@departmentId", parameters.DepartmentId),
                    new SqlParameter("@usePeriodPricing", parameters.UsePeriodPricing),
                    new SqlParameter("@date", parameters.Date),
                    new SqlParameter("@amount", parameters.Amount),
                    new SqlParameter("@includeProductPrice", parameters.IncludeProductPrice),
                    new SqlParameter("@documentBaseType", parameters.DocumentBaseType),
                    new SqlParameter("@positionId", parameters.PositionId),
                    new SqlParameter("@productRegularPriceOnly", parameters.ProductRegularPriceOnly)
                };

                // Result columns are mapped by name onto PriceCalculationFactor properties. ToList
                // runs the query before the context is disposed.
                return dbContext.Database.SqlQuery<PriceCalculationFactor>(@" exec [HM].[api_GetPriceFactores] @priceType, @productId, @productKindId, @contractorId, @contractorKindId, " +
                                                                           "@departmentId, @usePeriodPricing, @date, @amount, @includeProductPrice, @documentBaseType, @positionId, @productRegularPriceOnly", spParams).ToList();
                
            }
        }
    }
}
