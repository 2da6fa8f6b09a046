/*
 * Shared CSV settings: a semicolon delimiter and the localized Terminal, Name and Surname headers,
 * looked up once when the type initializes and kept in that column order.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    using Jalredex.MPJ6Controller.Localization;
    using System.Runtime.CompilerServices;

    public class CsvFileDefinitions
    {
        public const char FieldDelimiter = ';';
        public static readonly string[] ColumnNames = new string[] { Globalization.GetString("Terminal"), Globalization.GetString("Name"), Globalization.GetString("Surname") };
    }
}
