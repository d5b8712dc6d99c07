/*
 * Flat counterpart of ForeignOrderPositionDivision built on LightDataRow. It holds the same scalar
 * fields as ordinary auto-properties and types its nested rows as Light classes.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ForeignOrderPositionDivisionLight : LightDataRow
    {
        /// <summary>
        /// Names only the seven scalar properties. OriginalPosition and
        /// ForeignOrderDivisionPositions are not in this list.
        /// </summary>
        protected static readonly string[] LocalProps = { "Currency", "IsGrossPrice", "IsSummativeVat", "LargestPositionValue", "LargestPositionOrdinalNumber", "NumberOfItemsAfterSplit", "PropSplitAdvance" };

        public static string[] Props
        {
            get
            {
                // There is no MergeProps call here, unlike classes built on BasePositionLight, so
                // the local list is the whole answer.
                return LocalProps;
            }
        }

        public string Currency { get; set; }
        
        public bool IsGrossPrice { get; set; }
        
        public bool IsSummativeVat { get; set; }
        
        public decimal LargestPositionValue { get; set; }
        
        public int LargestPositionOrdinalNumber { get; set; }
        
        public int? NumberOfItemsAfterSplit { get; set; }
        
        public bool PropSplitAdvance { get; set; }

        /// <summary>
        /// This nested row and the list below are plain references, with no wrapper and no entry in
        /// LocalProps.
        /// </summary>
        public ForeignOrderPositionDivisionPositionLight OriginalPosition { get; set; }

        public List<ForeignOrderPositionDivisionPositionLight> ForeignOrderDivisionPositions { get; set; }
    }
}
