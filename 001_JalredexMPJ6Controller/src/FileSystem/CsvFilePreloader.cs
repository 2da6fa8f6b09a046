/*
 * Loads a delimited text file into a DataTable whose columns come from the first line and whose
 * rows come from the lines after it. Preload reads every line, and ReadDataToDataTable rejects an
 * empty file with FileFormatException. The header is then parsed into columns, and each later line
 * is parsed and added as a row. Every line goes through GetValues, a character scanner that
 * honours an optional text qualifier. A FileFormatException raised while parsing is swallowed, so
 * the caller gets whatever columns and rows were built up to that point, while other exceptions
 * pass through.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    using System;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;

    public class CsvFilePreloader
    {
        public static DataTable Preload(string fileName, char delimiter, char textQualifier)
        {
            DataTable dataTable = new DataTable();
            string[] lines = File.ReadAllLines(fileName);
            ReadDataToDataTable(dataTable, lines, delimiter, textQualifier);
            return dataTable;
        }

        /// <summary>
        /// A single header value takes the sanitising path. GetValues yields exactly one value when
        /// the header has no delimiter, or when it falls back to returning the whole line.
        /// </summary>
        private static void AddColumnsToDataTable(DataTable dataTable, string[] columnNames)
        {
            if (columnNames.Length == 1)
            {
                AddOneColumnName(dataTable, columnNames);
            }
            else
            {
                AddMultipleColumnNames(dataTable, columnNames);
            }
        }

        /// <summary>
        /// DataColumnCollection.Add throws DuplicateNameException for a repeated name. The catch
        /// then adds a column with a generated default name, so the column count still matches the
        /// number of header values.
        /// </summary>
        private static void AddMultipleColumnNames(DataTable dataTable, string[] columnNames)
        {
            foreach (string str in columnNames)
            {
                try
                {
                    dataTable.Columns.Add(str);
                }
                catch (DuplicateNameException)
                {
                    dataTable.Columns.Add();
                }
            }
        }

        /// <summary>
        /// Trace: a quoted header "a.b/c,d" becomes a b c|d. The quotes are dropped, the comma
        /// becomes a bar, and the slash and dot become spaces.
        /// </summary>
        private static void AddOneColumnName(DataTable dataTable, string[] columnNames)
        {
            string columnName = columnNames[0].Replace("\"", "").Replace(",", "|").Replace("/", " ").Replace(".", " ");
            dataTable.Columns.Add(columnName);
        }

        /// <summary>
        /// Scans the line once, building the current value in val, and a qualifier of '\0' turns
        /// quoting off. Inside a quoted section every character, the delimiter included, is kept
        /// until the next qualifier closes it. The value is then stored at the next delimiter or at
        /// the end of the line. A trailing delimiter adds a final empty value, so a;b; gives a, b
        /// and an empty string. When a qualifier is set, any character outside quotes that is
        /// neither delimiter nor qualifier makes the method return the whole line as one value. An
        /// unterminated quote stores nothing for its field.
        /// </summary>
        private static string[] GetValues(string line, char delimiter, char textQualifier)
        {
            var Values = new System.Collections.Generic.List<string>();
            int lineLength = line.Length;
            if (lineLength > 0)
            {
                var val = new StringBuilder();
                int lineLengthMinusOne = lineLength - 1;
                bool isBetweenTextQualifiers = false;
                for (int charPos = 0; charPos < lineLength; charPos++)
                {
                    if (isBetweenTextQualifiers)
                    {
                        if (textQualifier != '\0' && line[charPos] == textQualifier)
                        {
                            if (charPos == lineLengthMinusOne)
                            {
                                Values.Add(val.ToString());
                            }
                            isBetweenTextQualifiers = false;
                        }
                        else
                        {
                            val.Append(line[charPos]);
                        }
                    }
                    else if (line[charPos] == delimiter)
                    {
                        Values.Add(val.ToString());
                        val.Clear();
                        if (charPos == lineLengthMinusOne)
                        {
                            Values.Add(string.Empty);
                        }
                    }
                    else if (textQualifier == '\0')
                    {
                        val.Append(line[charPos]);
                        if (charPos == lineLengthMinusOne)
                        {
                            Values.Add(val.ToString());
                        }
                    }
                    else if (textQualifier != '\0' && line[charPos] == textQualifier)
                    {
                        isBetweenTextQualifiers = true;
                        val.Clear();
                    }
                    else
                    {
                        Values.Clear();
                        Values.Add(line);
                        return Values.ToArray();
                    }
                }
            }
            else
            {
                // Only an empty header reaches this, because empty data lines are skipped before
                // the call. ReadDataToDataTable catches it and returns a table with no columns.
                throw new FileFormatException("Bad CSV file format: No column names.");
            }
            return Values.ToArray();
        }

        private static void ReadColumnNamesToDataTable(DataTable dataTable, string[] lines, char delimiter, char textQualifier)
        {
            string[] columnNames = GetValues(lines[0], delimiter, textQualifier);
            AddColumnsToDataTable(dataTable, columnNames);
        }

        private static void ReadDataToDataTable(DataTable dataTable, string[] lines, char delimiter, char textQualifier)
        {
            if (lines.Count() > 0)
            {
                try
                {
                    // Columns must exist before rows are added. A row with more values than there
                    // are columns makes Rows.Add throw ArgumentException, while a row with fewer
                    // values leaves the remaining cells at their default.
                    ReadColumnNamesToDataTable(dataTable, lines, delimiter, textQualifier);
                    ReadRowsToDataTable(dataTable, lines, delimiter, textQualifier);
                }
                catch (FileFormatException)
                {
                }
            }
            else
            {
                throw new FileFormatException("No data.");
            }
        }

        private static void ReadRowsToDataTable(DataTable dataTable, string[] lines, char delimiter, char textQualifier)
        {
            if (lines.Length > 1)
            {
                // Index 0 is the header, so data starts at 1. Empty lines are skipped because
                // GetValues throws on them.
                for (int row = 1; row < lines.Length; row++)
                {
                    if (lines[row].Length == 0)
                    {
                        continue;
                    }
                    string[] values = GetValues(lines[row], delimiter, textQualifier);
                    dataTable.Rows.Add(values);
                }
            }
        }
    }
}
