/*
 * Exports a Student or a ClassGroup as lines of terminal number, first name and last name joined
 * by FieldSeparator. These lines follow a header built from the first three column names. Values
 * are written as they are, with no quoting. Output written with the default names and separator
 * passes CsvFileReader's three-column header check.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    using Jalredex.MPJ6Controller.Data.Databases.ClassGroups;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public class CsvFileWriter
    {
        public static char FieldSeparator { get; set; } = CsvFileDefinitions.FieldDelimiter;

        public static void Write(string filename, object obj)
        {
            Write(filename, obj, CsvFileDefinitions.ColumnNames);
        }

        /// <summary>
        /// Writes with the given header row names (the program passes CsvFileDefinitions.ColumnNames).
        /// </summary>
        public static void Write(string filename, object obj, string[] columnNames)
        {
            string[] lines = ConvertObjectToCSV(obj, columnNames);
            File.WriteAllLines(filename, lines);
        }

        private static string[] ConvertObjectToCSV(object obj, string[] columnNames)
        {
            List<string> lines = new List<string>();
            lines.Add(GetHeadline(columnNames));
            // The exact runtime type is compared, so a subclass of Student or ClassGroup is
            // rejected with ArgumentException. A Student yields two lines, and a group yields one
            // line plus one per student.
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

        /// <summary>
        /// Uses exactly the first three names: extra names are ignored, and fewer than three throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static string GetHeadline(string[] columnNames)
        {
            StringBuilder csv = new StringBuilder();
            csv.Append(columnNames[0]);
            csv.Append(FieldSeparator);
            csv.Append(columnNames[1]);
            csv.Append(FieldSeparator);
            csv.Append(columnNames[2]);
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
