/*
 * Describes one dynamically added column: its header, its value type given both as a Type and as a
 * type name, a dimension guid, a kind, and optional lookup entries.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO
{
	public class DynamicColumnDef
	{
		public string Header { get; set; }
		public Type FieldType { get; set; }
		public string FieldTypeName { get; set; }
		public string DimensionGuid { get; set; }
		public string Kind { get; set; }
		public Guid? DictionaryId { get; set; }
		public IEnumerable<FieldLookup> LookupData { get; set; }
	}
}
