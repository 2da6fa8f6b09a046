/*
 * Background choices: none, the default look, a solid color or an image.
 */
namespace Jalredex.MPJ6Controller.Configuration.User
{
	public enum BackgroundType
	{
		None,
		Default,
		Solid,
		Image
	}
}
