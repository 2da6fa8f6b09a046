/*
 * One UCZEN element carrying the names as the attributes nazwisko (LastName) and imie (FirstName).
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    using System.Xml.Serialization;

    [XmlRoot("UCZEN")]
    public class SOUStudent
    {
        [XmlAttribute("nazwisko")]
        public string LastName { get; set; }
        [XmlAttribute("imie")]
        public string FirstName { get; set; }
    }
}
