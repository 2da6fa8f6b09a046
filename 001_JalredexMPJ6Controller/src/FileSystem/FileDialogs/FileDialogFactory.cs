/*
 * Builds preconfigured Win32 open and save dialogs for importing and exporting class groups and
 * students. Each public method maps an enum value to a private builder and throws
 * ArgumentException for any other value. All four builders return identical settings: the shared
 * filter combining the FileFilters entries for Lst, Xml, Sou, Csv, Txt and Json, the first entry
 * preselected, and xml as the default extension.
 */
using Microsoft.Win32;
using System;

namespace Jalredex.MPJ6Controller.FileSystem.FileDialogs
{
    public class FileDialogFactory
    {
        /// <summary>
        /// The entries are joined with "|". FilterIndex is one-based, so FilterIndex = 1 in each
        /// builder selects the Lst entry, even though DefaultExt is xml.
        /// </summary>
        private static readonly string DefaultImportExportFileFilter
            = FileFilters.Lst + "|" + FileFilters.Xml + "|" + FileFilters.Sou + "|" + FileFilters.Csv + "|"
                + FileFilters.Txt + "|" + FileFilters.Json;
        public static SaveFileDialog CreateSaveFileDialog(SaveFileDialogs dialogType)
        {
            switch (dialogType)
            {
                case SaveFileDialogs.ClassGroupExportSaveFileDialog:
                    return CreateClassGroupExportSaveFileDialog();
                case SaveFileDialogs.StudentExportSaveFileDialog:
                    return CreateStudentExportSaveFileDialog();
            }
            // Reached only for an enum value that no case handles.
            throw new ArgumentException();
        }
        private static SaveFileDialog CreateClassGroupExportSaveFileDialog()
        {
            return new SaveFileDialog
            {
                DefaultExt = "xml",
                FilterIndex = 1,
                Filter = DefaultImportExportFileFilter
            };
        }
        private static SaveFileDialog CreateStudentExportSaveFileDialog()
        {
            return new SaveFileDialog
            {
                DefaultExt = "xml",
                FilterIndex = 1,
                Filter = DefaultImportExportFileFilter
            };
        }

        /// <summary>
        /// Each call returns a fresh dialog instance, so settings changed on one dialog never carry
        /// over to the next.
        /// </summary>
        public static OpenFileDialog CreateOpenFileDialog(OpenFileDialogs dialogType)
        {
            switch (dialogType)
            {
                case OpenFileDialogs.ClassGroupImportOpenFileDialog:
                    return CreateClassGroupImportOpenFileDialog();
                case OpenFileDialogs.StudentImportOpenFileDialog:
                    return CreateStudentImportOpenFileDialog();
            }
            throw new ArgumentException();
        }
        private static OpenFileDialog CreateClassGroupImportOpenFileDialog()
        {
            return new OpenFileDialog
            {
                DefaultExt = "xml",
                FilterIndex = 1,
                Filter = DefaultImportExportFileFilter
            };
        }
        private static OpenFileDialog CreateStudentImportOpenFileDialog()
        {
            return new OpenFileDialog
            {
                DefaultExt = "xml",
                FilterIndex = 1,
                Filter = DefaultImportExportFileFilter
            };
        }
    }
}
