/*
 * Identifies the open-file dialogs for importing class groups or students.
 */
namespace Jalredex.MPJ6Controller.FileSystem.FileDialogs
{
	public enum OpenFileDialogs
	{
		ClassGroupImportOpenFileDialog,
		StudentImportOpenFileDialog
	}
}
