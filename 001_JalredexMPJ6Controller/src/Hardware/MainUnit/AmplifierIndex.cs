/*
 * Zero-based index of the main unit's two amplifiers.
 */
namespace Jalredex.MPJ6Controller.Hardware.MainUnit
{
	public enum AmplifierIndex
	{
		Amplifier1 = 0,
		Amplifier2,
	}
}
