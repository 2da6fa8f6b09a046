namespace NortaTra
{
    /// <summary>
    /// Min, Max, and Default volume levels.
    /// </summary>
    public class ENUM_TERMINAL_VOLUME
    {
        public const int MINIMUM = 0;		// Do not change this value.
        public const int MAXIMUM = 31;       // Limited by length of a packet.
        public const int DEFAULT = 23;       // Default value.  Don't change this value.
    };

    public class TerminalResponseConstants
    {
        public const int GET_FLAGS_RESPONSE_LENGTH = 6;
    }
}
