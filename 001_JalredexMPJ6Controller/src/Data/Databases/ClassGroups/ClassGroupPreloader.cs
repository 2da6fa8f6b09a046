/*
 * Decides from the file extension whether a class group file can be previewed as a table, and
 * builds that table. The constructor rejects blank names and fixes IsPreloadSupported once.
 * Preload reruns the same extension test: .csv and .txt files go to CsvFilePreloader with the
 * given delimiter and qualifier, and every other extension gets an empty DataTable.
 */
using System;
using System.Data;
using System.IO;

using Jalredex.MPJ6Controller.FileSystem;

namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
    public class ClassGroupPreloader
    {
        public bool IsPreloadSupported { get; private set; }

        private string _fileName;
        public ClassGroupPreloader(String fileName)
        {
            if (String.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentException("Argument 'fileName' can't be null nor empty.");
            }
            _fileName = fileName;
            SetPreloadSupported();
        }
        private void SetPreloadSupported()
        {
            // ToLower makes the match case-insensitive, so "Data.CSV" counts as supported; a name
            // with no extension falls to the default branch.
            String extension = Path.GetExtension(_fileName).ToLower();
            switch (extension)
            {
                case ".csv":
                case ".txt":
                    IsPreloadSupported = true;
                    break;
                case ".lst":
                case ".xml":
                case ".sou":
                case ".json":
                default:
                    IsPreloadSupported = false;
                    break;
            }
        }
        /// <summary>
        /// The delimiter and qualifier are used only on the CSV branch; other formats ignore them.
        /// </summary>
        public DataTable Preload(char csvDelimiter, char csvTextQualifier)
        {
            String extension = Path.GetExtension(_fileName).ToLower();
            switch (extension)
            {
                case ".csv":
                case ".txt":
                    return CsvFilePreloader.Preload(_fileName, csvDelimiter, csvTextQualifier);
                case ".lst":
                case ".xml":
                case ".sou":
                case ".json":
                default:
                    return new DataTable();
            }
        }
    }
}
