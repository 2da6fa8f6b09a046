/*
 * Lets a switchable page take in a state object passed to it without a type.
 */
namespace Jalredex.MPJ6Controller.Gui.Pages.Switchers
{
	interface ISwitchable
	{
		void UtilizeState(object state);
	}
}
