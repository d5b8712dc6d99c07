/*
 * Plain-value form of LogisticField with the same seven property names. Props returns LocalProps
 * alone, and every property below has an entry there.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class LogisticFieldLight : LightDataRow
    {
        public new static string[] Props
        { get { return LocalProps; } }

        protected new static readonly string [] LocalProps = new string[] {nameof(Id),
                                                                           nameof(UnitTypeGuid),
                                                                           nameof(UnitTypeName),
                                                                           nameof(LogisticFieldGuid),
                                                                           nameof(LogisticFieldName),
                                                                           nameof(Value),
                                                                           nameof(Unit)
        };
        
        public int Id { get; set; }
        public string UnitTypeGuid { get; set; }
        public string UnitTypeName { get; set; }
        public string LogisticFieldGuid { get; set; }
        public string LogisticFieldName { get; set; }
        public double Value { get; set; }
        /// <summary>
        /// Unit is a plain string here, while LogisticField exposes it through a
        /// DictionaryTypeWrapper&lt;string&gt;. The two forms therefore do not share a property
        /// type for this value.
        /// </summary>
        public string Unit { get; set; }
    }
}
