/*
 * Receives a window's closing event arguments, whose Cancel flag can ask for the close to stop.
 */
using System.ComponentModel;

namespace Jalredex.MPJ6Controller.Gui.Windows
{
	public interface IWindowClosing
	{
		void OnWindowClosing(object sender, CancelEventArgs e);
	}
}
