/*
 * Imports a semicolon-separated file as either a single Student or a ClassGroup, chosen by the
 * Type argument. Read loads all lines and rejects an empty file. ConvertCSVToObject splits each
 * line on FieldSeparator with no quoting, and it treats the first line as a header that must match
 * the localized column names exactly. It also needs at least one data line. A file whose headers
 * use a different language's column names is therefore rejected.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    using Jalredex.MPJ6Controller.Data.Databases.ClassGroups;
    using Jalredex.MPJ6Controller.Hardware.MainUnit;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    public class CsvFileReader
    {
        private enum ColumnIndex
        {
            TerminalNumber,
            FirstName,
            LastName
        }

        /// <summary>
        /// Static, and shared with TxtFileReader, which inherits it, so changing it affects every
        /// later CSV or TXT read.
        /// </summary>
        public static char FieldSeparator { get; set; } = CsvFileDefinitions.FieldDelimiter;
        
        public static object Read(string filename, Type type)
        {
            string[] allLines = File.ReadAllLines(filename);

            if (allLines.Count() > 0)
            {
                return ConvertCSVToObject(allLines, type);
            }
            else
            {
                throw new System.IO.FileFormatException("No data.");
            }
        }

        private static object ConvertCSVToObject(string[] allLines, Type type)
        {
            var query = allLines.Select(a => a.Split(FieldSeparator));

            List<string> headerRow = query.Select(line => line.ToList().Select(col => col).ToList()).First().ToList();
            List<List<string>> studentRows = query.Select(line => line.ToList().Select(col => col).ToList()).Skip(1).ToList();

            if (studentRows.Count < 1)
            {
                throw new FileFormatException("Not enough data.");
            }

            // A Student import accepts either the full three-column header or a two-column name
            // and surname header. With the two-column header, a terminal number of 0 is inserted
            // at the front of the first data row. Only the first data row is turned into the
            // Student.
            if (type == typeof(Student))
            {
                if ((headerRow[0] != CsvFileDefinitions.ColumnNames[(int)ColumnIndex.FirstName]) || (headerRow[1] != CsvFileDefinitions.ColumnNames[(int)ColumnIndex.LastName]))
                {
                    if ((headerRow[0] != CsvFileDefinitions.ColumnNames[(int)ColumnIndex.TerminalNumber]) || (headerRow[1] != CsvFileDefinitions.ColumnNames[(int)ColumnIndex.FirstName]) || (headerRow[2] != CsvFileDefinitions.ColumnNames[(int)ColumnIndex.LastName]))
                    {
                        throw new FileFormatException("Invalid column name.");
                    }
                }
                else
                {
                    studentRows[0].Insert((int)ColumnIndex.TerminalNumber, "0");
                }
                return CreateNewStudent(studentRows[0]);
            }
            else if (type == typeof(ClassGroup))
            {
                if ((headerRow[0] != CsvFileDefinitions.ColumnNames[(int)ColumnIndex.TerminalNumber]) || (headerRow[1] != CsvFileDefinitions.ColumnNames[(int)ColumnIndex.FirstName]) || (headerRow[2] != CsvFileDefinitions.ColumnNames[(int)ColumnIndex.LastName]))
                {
                    throw new FileFormatException("Invalid column name.");
                }
                ClassGroup group = new ClassGroup(Localization.Globalization.GetString("ImportedClass"), DeviceSingleton.Instance.NumberOfTerminals);

                // The counter advances on every row, so a blank or zero terminal field takes the
                // row's position, while explicit numbers are kept. Example: rows 5;Ann;Lee and
                // ;Bo;Kim give terminals 5 and 2.
                int freeTerminalNumber = 1;
                foreach (List<string> row in studentRows)
                {
                    Student student = CreateNewStudent(row);
                    if (student.TerminalNumber == 0)
                    {
                        student.TerminalNumber = freeTerminalNumber;
                    }
                    group.SetStudentByTerminalNumber(student);
                    ++freeTerminalNumber;
                }

                return group;
            }
            else
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// A blank or whitespace terminal field becomes 0, and any other text goes through
        /// int.Parse, which throws FormatException for text that is not a whole number. Each row
        /// needs at least three fields.
        /// </summary>
        private static Student CreateNewStudent(List<string> row)
        {
            return new Student
            {
                TerminalNumber = string.IsNullOrWhiteSpace(row[(int)ColumnIndex.TerminalNumber]) ? 0 : int.Parse(row[(int)ColumnIndex.TerminalNumber]),
                FirstName = row[(int)ColumnIndex.FirstName],
                LastName = row[(int)ColumnIndex.LastName]
            };
        }
    }
}
