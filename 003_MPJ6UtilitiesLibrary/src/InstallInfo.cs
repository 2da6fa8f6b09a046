/*
 * XML-serializable record pairing application and demo file details, both starting as empty
 * objects, not null.
 */
using System.Xml.Serialization;

namespace MPJ6UtilitiesLibrary
{
    [XmlRoot()]
    public class InstallInfo
    {
        [XmlElement()]
        public SimpleFileInfo Application = new SimpleFileInfo();
        
        [XmlElement()]
        public SimpleFileInfo Demo = new SimpleFileInfo();
    }
}
