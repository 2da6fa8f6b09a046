/*
 * Writes .txt files as CSV, and its FieldSeparator is CsvFileWriter's static property.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    internal class TxtFileWriter : CsvFileWriter
    {
    }
}
