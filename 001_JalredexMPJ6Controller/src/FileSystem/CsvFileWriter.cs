namespace Jalredex.MPJ6Controller.FileSystem
{
    using Jalredex.MPJ6Controller.Data.Databases.ClassGroups;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public class CsvFileWriter
    {
        public static char FieldSeparator { get; set; } = ';';

        public static void Write(string filename, object obj)
        {
            string[] lines = ConvertObjectToCSV(obj);
            File.WriteAllLines(filename, lines);
        }

        private static string[] ConvertObjectToCSV(object obj)
        {
            List<string> lines = new List<string>();
            lines.Add(GetHeadline());
            if (obj.GetType() == typeof(Student))
            {
                lines.Add(ConvertStudentToCSV(obj as Student));
            }
            else if (obj.GetType() == typeof(ClassGroup))
            {
                foreach (Student student in (obj as ClassGroup).Students)
                {
                    lines.Add(ConvertStudentToCSV(student));
                }
            }
            else
            {
                throw new ArgumentException();
            }

            return lines.ToArray();
        }

        private static string GetHeadline()
        {
            StringBuilder csv = new StringBuilder();
            csv.Append(CsvFileDefinitions.ColumnNames[0]);
            csv.Append(FieldSeparator);
            csv.Append(CsvFileDefinitions.ColumnNames[1]);
            csv.Append(FieldSeparator);
            csv.Append(CsvFileDefinitions.ColumnNames[2]);
            return csv.ToString();
        }

        private static string ConvertStudentToCSV(Student student)
        {
            StringBuilder csv = new StringBuilder();
            csv.Append(student.TerminalNumber);
            csv.Append(FieldSeparator);
            csv.Append(student.FirstName);
            csv.Append(FieldSeparator);
            csv.Append(student.LastName);
            return csv.ToString();
        }
    }
}
