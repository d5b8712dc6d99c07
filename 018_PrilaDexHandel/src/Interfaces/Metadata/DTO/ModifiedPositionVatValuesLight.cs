/*
 * Plain-value form of ModifiedPositionVatValues: three bool flags plus a list of
 * ModifiedPositionVatValueLight rows.
 */
using PrilaDex.Common.Metadata.API.Services;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ModifiedPositionVatValuesLight : LightDataRow
    {
        public new static string[] Props
        { get { return LocalProps; } }

        protected new static readonly string [] LocalProps = new string[] {nameof(IsVatModified),
                                                                           nameof(IsGrossPrice),
                                                                           nameof(IsCurrency)
        };
        
        public bool IsVatModified { get; set; }
        public bool IsGrossPrice { get; set; }
        public bool IsCurrency { get; set; }
        /// <summary>
        /// Positions has no entry in LocalProps, so Props reports only the three flags. The list is
        /// not created here and stays null until it is assigned.
        /// </summary>
        public List<ModifiedPositionVatValueLight> Positions { get; set; }
    }
}
