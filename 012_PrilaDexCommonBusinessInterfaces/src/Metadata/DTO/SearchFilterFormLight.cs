/*
 * Plain property bag mirroring SearchFilterForm, with the parse mode as a string and the filters
 * as a list of SearchFilterLight.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{

	public class SearchFilterFormLight : LightDataRow
	{
        public System.String SearchPanelParseMode { get; set; }
        public List<SearchFilterLight> SearchFilters { get; set; }

        public static new string[] Props
        {
            get { return LocalProps; }
        }

        /// <summary>
        /// Lists only SearchPanelParseMode, so SearchFilters is not among the names exposed through
        /// Props.
        /// </summary>
        protected static readonly string[] LocalProps = new[]
        {
            "SearchPanelParseMode"
        };
    }
}
