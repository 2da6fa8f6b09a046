/*
 * Two XML-serializable records with the same four string elements. SimpleFileInfo describes files
 * in install and update records, and MPJ6FirmwareInfo is the info.xml content of firmware
 * archives.
 */
using System;
using System.Xml.Serialization;

namespace MPJ6UtilitiesLibrary
{
    [XmlRoot()]
    public class SimpleFileInfo
    {
        [XmlElement()]
        public String FileName { get; set;}

        [XmlElement()]
        public String Version { get; set;}

        [XmlElement()]
        public String Date { get; set;}

        [XmlElement()]
        public String SHA256 { get; set; }
    }

    [XmlRoot()]
    public class MPJ6FirmwareInfo
    {
        [XmlElement()]
        public String FileName { get; set; }

        [XmlElement()]
        public String Version { get; set; }

        [XmlElement()]
        public String Date { get; set; }

        [XmlElement()]
        public String SHA256 { get; set; }
    }
}
