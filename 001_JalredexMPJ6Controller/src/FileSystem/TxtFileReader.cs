/*
 * Reads .txt files as CSV, and its FieldSeparator is CsvFileReader's static property.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    internal class TxtFileReader : CsvFileReader
    {
    }
}
