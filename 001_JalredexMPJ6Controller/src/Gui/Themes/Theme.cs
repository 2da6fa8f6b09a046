/*
 * Available GUI themes: a default one and an OEM variant.
 */
namespace Jalredex.MPJ6Controller.Gui.Themes
{
	public enum Theme
	{
		Jalredex_Default,
		OEM_Tordeza_Default
	}
}
