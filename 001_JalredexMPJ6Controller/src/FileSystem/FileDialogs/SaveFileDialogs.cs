/*
 * Identifies the save-file dialogs for exporting class groups or students.
 */
namespace Jalredex.MPJ6Controller.FileSystem.FileDialogs
{
	public enum SaveFileDialogs
	{
		ClassGroupExportSaveFileDialog,
		StudentExportSaveFileDialog
	}
}
