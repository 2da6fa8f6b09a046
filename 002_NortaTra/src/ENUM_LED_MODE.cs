/*
 * Codes for how a terminal LED behaves: off, on, a flash, or blinking at 1, 2 or 5 Hz.
 */
namespace NortaTra
{
	public enum ENUM_LED_MODE
	{
		LED_OFF       = 0,
		LED_ON        = 1,
		LED_FLASH     = 2,
		LED_BLINK_1HZ = 3,
		LED_BLINK_2HZ = 4,
		LED_BLINK_5HZ = 5
	}
}
