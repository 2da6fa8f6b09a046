/*
 * XML root DANE holding UCZEN elements repeated directly beneath it. The constructor keeps
 * Students non-null when there are none.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("DANE")]
    public class SOUData
    {
        public SOUData()
        {
            this.Students = new List<SOUStudent>();
        }

        [XmlElement("UCZEN")]
        public List<SOUStudent> Students;
    }
}
