/*
 * Holds an LED colour plus mode, along with ready-made presets for off, microphone on, and calling
 * a student. SetLedsTerminalModuleCommand turns one of these into command bytes.
 */
namespace NortaTra.Terminals.Commands
{ 
	public class TerminalLedColorMode
	{
		public byte R { get; set; }
		public byte G { get; set; }
		public byte B { get; set; }

		public ENUM_LED_MODE Mode { get; set; }

		public TerminalLedColorMode(byte r, byte g, byte b, ENUM_LED_MODE mode)
		{
			this.R		= r;
			this.G		= g;
			this.B		= b;
			this.Mode	= mode;
		}
	}

	public class TerminalLedConstants
	{
		/// <summary>
		/// The presets use 32 as full brightness for a colour channel.
		/// </summary>
		public const byte  LED_MAX_BIGHTNESS = 0b00100000;  // 32

		/// <summary>
		/// The presets are shared objects with settable properties, so changing one changes it for
		/// every user.
		/// </summary>
		public static readonly TerminalLedColorMode LedOff_LedColorMode  = new TerminalLedColorMode(0, 0, 0, ENUM_LED_MODE.LED_OFF);

		/// <summary>
		/// Mic on is steady blue at full brightness. The call-student preset is the same blue,
		/// blinking at 2 Hz.
		/// </summary>
		public static readonly TerminalLedColorMode MicOn_LedColorMode = new TerminalLedColorMode(0, 0, LED_MAX_BIGHTNESS, ENUM_LED_MODE.LED_ON);

		public static readonly TerminalLedColorMode CallStudent_LedColorMode = new TerminalLedColorMode(0, 0, LED_MAX_BIGHTNESS, ENUM_LED_MODE.LED_BLINK_2HZ);
	};
}
