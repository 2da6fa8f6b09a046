/*
 * Button sets the custom message box can show, from OK alone to Yes/No/Cancel.
 */
namespace Jalredex.MPJ6Controller.Gui.MessageBoxes
{
	public enum MPJ6MessageBoxButtons
	{
		OK,
		OkCancel,
		YesNo,
		YesNoCancel
	}
}
