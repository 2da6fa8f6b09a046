/*
 * Records an external program's name and path and converts it three ways: to an XML fragment, to a
 * single "Name=..., Path=..." line, and back from that line. Both setters raise PropertyChanged on
 * every assignment.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Serialization;

namespace Jalredex.MPJ6Controller.Configuration
{
    [XmlRoot("ExternalApplication")]
    public class ExternalApplication : INotifyPropertyChanged
    {
        private string _name;
        private string _path;

        [XmlAttribute("Name")]
        public string Name
        {
            get { return _name; }
            // Notifies even when the new value equals the old one, unlike the other models.
            set { _name = value; NotifyPropertyChanged(); }
        }

        [XmlAttribute("Path")]
        public string Path
        {
            get { return _path; }
            set { _path = value; NotifyPropertyChanged(); }
        }

        public ExternalApplication()
        {
            _name = string.Empty;
            _path = string.Empty;
        }

        public ExternalApplication(string name, string path)
        {
            _name = name;
            _path = path;
        }

        /// <summary>
        /// Builds a new XmlSerializer on each call. The empty prefix-to-namespace mapping keeps the
        /// xsi and xsd namespace declarations out of the output.
        /// </summary>
        public string ToXmlString()
        {
            using (var writer = new System.IO.StringWriter())
            {
                var xmlSerializer = new XmlSerializer(this.GetType());
                var xmlSerializeNs = new XmlSerializerNamespaces();
                xmlSerializeNs.Add("", "");
                xmlSerializer.Serialize(writer, this, xmlSerializeNs);
                return writer.ToString();
            }
        }

        /// <summary>
        /// For example, Name "Editor" and Path "ed.exe" give: Name="Editor", Path="ed.exe".
        /// </summary>
        public string ToOneLineString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("Name=\"{0}\"", Name);
            sb.Append(", ");
            sb.AppendFormat("Path=\"{0}\"", Path);
            return sb.ToString();
        }

        /// <summary>
        /// Splits on every comma, then on every equals sign. Only the first piece after each "=" is
        /// kept, so a round trip works only when neither value contains ',' or '='. A segment
        /// without '=' throws IndexOutOfRangeException, a repeated key throws from ToDictionary,
        /// and a missing Name or Path key throws KeyNotFoundException.
        /// </summary>
        public static ExternalApplication FromOneLineString(string line)
        {
            var app = new ExternalApplication();
            var items = line.Split(',')
                .Select(x => x.Split('='))
                .ToDictionary(x => x[0].Trim(), x => x[1]?.Trim());
            
            // Removes every double quote, including any inside the value itself.
            app.Name = items["Name"]?.Replace("\"", "");
            app.Path = items["Path"]?.Replace("\"", "");

            return app;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
