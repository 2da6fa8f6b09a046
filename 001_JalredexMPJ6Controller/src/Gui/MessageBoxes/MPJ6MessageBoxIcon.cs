/*
 * Icon choice for the custom message box: none or an error icon.
 */
namespace Jalredex.MPJ6Controller.Gui.MessageBoxes
{
	public enum MPJ6MessageBoxIcon
	{
		None,
		Error
	}
}
