// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (BasePositionsDataOperationServiceWithGui) and IProductSetService.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.DTO.Positions;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public static class ProductSetServiceExtensions
    {
        /// <summary>
        /// Adds clipboard positions when no set elements were copied along with them (an empty list of
        /// copied elements, so a pasted set takes none of its elements' copied quantities).
        /// </summary>
        public static List<INewPositionClipboard> AddNewPositions(this IProductSetService productSetService, IEnumerable<IClipboardPositionDTO> productIdList,
            BaseDocument doc, bool useElement, bool multilink, ExecuteOperationArgs operationArgs, Action setProgress)
        {
            return productSetService.AddNewPositions(productIdList, doc, useElement, multilink, operationArgs, setProgress, Enumerable.Empty<IClipboardPositionDTO>());
        }
    }
}
