using System.Xml;
using System.Xml.Serialization;

namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    /// <summary>
    /// The narrative block of a section, its text element, kept as the element's own nodes: text
    /// and the narrative parts (paragraph, list, table and the like) in document order.
    /// </summary>
    [XmlRoot("text", Namespace = "urn:hl7-org:v3")]
    public class StrucDocText
    {
        [XmlAttribute("ID")]
        public string ID { get; set; }

        [XmlText]
        [XmlAnyElement]
        public XmlNode[] Content { get; set; }
    }
}
