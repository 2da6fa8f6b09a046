/*
 * Exports a Student or a ClassGroup as an indented .sou XML file in windows-1250, with an XML
 * declaration and no namespace declarations. ConvertObjectToSou copies only first and last names,
 * so terminal numbers are not stored, and SouFileReader later renumbers them from 1 in file order.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    using Jalredex.MPJ6Controller.Data.Databases.ClassGroups;
    using Jalredex.MPJ6Controller.Hardware.MainUnit;
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    public class SouFileWriter
    {
        public static void Write(string filename, object obj)
        {
            SOUData soudata = ConvertObjectToSou(obj);
            // This must run before Encoding.GetEncoding below, which cannot resolve windows-1250
            // until the code-pages provider is registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = true,
                OmitXmlDeclaration = false,
                Encoding = Encoding.GetEncoding(SouFileDefinitions.FileEncoding)
            };
            XmlSerializer serialiser = new XmlSerializer(soudata.GetType());
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");
            using (XmlWriter writer = XmlWriter.Create(filename, settings))
            {
                serialiser.Serialize(writer, soudata, namespaces);
            }
        }

        private static SOUData ConvertObjectToSou(object obj)
        {
            SOUData soudata = new SOUData();
            // Exact type comparison, as in CsvFileWriter, so subclasses are rejected with
            // ArgumentException.
            if (obj.GetType() == typeof(Student))
            {
                soudata.Students.Add(CreateNewSouStudent(obj as Student));
            }
            else if (obj.GetType() == typeof(ClassGroup))
            {
                foreach (Student student in (obj as ClassGroup).Students)
                {
                    soudata.Students.Add(CreateNewSouStudent(student));
                }
            }
            else
            {
                throw new ArgumentException();
            }
            return soudata;
        }

        private static SOUStudent CreateNewSouStudent(Student student)
        {
            return new SOUStudent()
            {
                FirstName = student.FirstName,
                LastName = student.LastName
            };
        }
    }
}
