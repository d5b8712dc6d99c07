/*
 * The XML root for the array of process pairs that ProcessesSerivce writes to its file and reads
 * back.
 */
using System;
using System.Xml.Serialization;

namespace PrilaDex.Manufacturing.Integration.Utils
{
    [Serializable, XmlRoot("ProcessesTulpeCollection")]
    public class ProcessesTulpeCollection
    {
        [XmlArray("ProcessIdTulpes")]
        [XmlArrayItem("ProcessIdTulpe", typeof(ProcessIdTulpe))]
        public ProcessIdTulpe[] ProcessIdTulpes { get; set; }

    }
}
