/*
 * Plain, settable counterpart of ReleaseState with raw values, holding its positions as a list of
 * ReleaseStatePositionLight rows.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public partial class ReleaseStateLight : LightDataRow
    {
        
        public System.String DocumentNumber { get; set; }

        public System.DateTime OperationDate { get; set; }

        public System.String ContractorName { get; set; }

        public System.String DocumentStatusDescription { get; set; }

        /// <summary>
        /// Absent from Props, which names only the four scalar fields.
        /// </summary>
        public List<ReleaseStatePositionLight> DocumentPositions { get; set; }

    }
}
