/*
 * Imports a .sou XML file, deserialized into SOUData, as either one Student or a ClassGroup
 * depending on the Type argument. Only names are read from the file. A single Student takes the
 * first entry, and a group takes every entry, with terminal numbers assigned 1, 2, 3 in file
 * order. The one-argument overload names an imported group with the localized ImportedClass text.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    using Jalredex.MPJ6Controller.Data.Databases.ClassGroups;
    using Jalredex.MPJ6Controller.Hardware.MainUnit;
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    public class SouFileReader
    {
        public static object Read(string filename, Type type)
        {
            return Read(filename, type, Localization.Globalization.GetString("ImportedClass"));
        }

        /// <summary>
        /// Reads a .sou file (windows-1250); an imported class gets the given name.
        /// </summary>
        public static object Read(string filename, Type type, string importedClassName)
        {
            // Registration comes before the reader is created, so that the windows-1250 encoding
            // named in the file's XML declaration can be resolved.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            XmlSerializer serialiser = new XmlSerializer(typeof(SOUData));
            using (XmlReader reader = XmlReader.Create(filename))
            {
                SOUData data = (SOUData)serialiser.Deserialize(reader);
                return ConvertSouToObject(data, type, importedClassName);
            }
        }

        private static object ConvertSouToObject(SOUData sou, Type type, string importedClassName)
        {
            if (type == typeof(Student))
            {
                // With no entries, this branch falls through and the method returns null instead
                // of throwing. The Student's terminal number is not set here.
                if (sou.Students.Count > 0)
                {
                    return CreateNewStudent(sou.Students[0]);
                }
            }
            else if (type == typeof(ClassGroup))
            {
                ClassGroup group = new ClassGroup(importedClassName, DeviceSingleton.Instance.NumberOfTerminals);

                int freeTerminalNumber = 1;
                foreach (SOUStudent souStudent in sou.Students)
                {
                    Student student = CreateNewStudent(souStudent);
                    student.TerminalNumber = freeTerminalNumber++;
                    group.SetStudentByTerminalNumber(student);
                }

                return group;
            }
            else
            {
                throw new ArgumentException();
            }
            return null;
        }

        private static Student CreateNewStudent(SOUStudent souStudent)
        {
            return new Student
            {
                FirstName = souStudent.FirstName,
                LastName = souStudent.LastName
            };
        }
    }
}
