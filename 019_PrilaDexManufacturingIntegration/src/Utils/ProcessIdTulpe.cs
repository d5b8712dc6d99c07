/*
 * Holds one recorded pairing of an AMHMSQL process id with a partner process id and the time it
 * was made, in a form that serializes to XML.
 */
using System;
using System.Xml.Serialization;

namespace PrilaDex.Manufacturing.Integration.Utils
{
    [Serializable]
    public class ProcessIdTulpe
    {
        public ProcessIdTulpe(int hmProcessId, int mfProcessId, DateTime dateTime)
        {
            MfProcessId = mfProcessId;
            HmProcessId = hmProcessId;
            DateTime = dateTime;
        }

        public ProcessIdTulpe()
        {

        }

        [XmlElement("HmProcessId")]
        public int HmProcessId { get; set; }
        [XmlElement("MfProcessId")]
        public int MfProcessId { get; set; }
        [XmlElement("DateTime")]
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Only the two ids are compared, so a pair rebuilt later with a new timestamp still equals
        /// the stored one.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as ProcessIdTulpe;

            if (item == null)
            {
                return false;
            }

            return this.HmProcessId == item.HmProcessId && this.MfProcessId == item.MfProcessId;
        }

    }
}
