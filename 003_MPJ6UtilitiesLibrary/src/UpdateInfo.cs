/*
 * XML-serializable record pairing application and firmware file details, both starting as empty
 * objects, not null.
 */
using System.Xml.Serialization;

namespace MPJ6UtilitiesLibrary
{
    [XmlRoot()]
    public class UpdateInfo
    {
        [XmlElement()]
        public SimpleFileInfo Application = new SimpleFileInfo();

        [XmlElement()]
        public SimpleFileInfo Firmware = new SimpleFileInfo();
    }
}
