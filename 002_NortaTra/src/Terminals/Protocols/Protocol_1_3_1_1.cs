/*
 * Address table for terminal firmware 1.3.1.1. The masters are at 0x00 and 0x01, thirty terminals
 * run from 0x02 to 0x1F, and the all-terminals and four interpreter addresses follow directly. Any
 * ENUM_TERMINALS name missing from this enum translates to TERMINAL_NONE, which
 * TerminalCommandSender does not send.
 */
using System;

namespace NortaTra.Terminals.Protocols
{
    public class Protocol_1_3_1_1 : ProtocolBase
    {
        public Protocol_1_3_1_1() : base(typeof(ENUM_TERMINALS_PROTOCOL_1_3_1_1))
        {
            ;
        }

        /// <summary>
        /// The firmware version this table belongs to. This class does not compare against it
        /// itself.
        /// </summary>
        public static readonly Version FirmwareVersion = new Version("1.3.1.1");

        private enum ENUM_TERMINALS_PROTOCOL_1_3_1_1
        {
            TERMINAL_MASTER1 = 0x00,

            TERMINAL_MASTER2 = 0x01,

            /// <summary>
            /// TERMINALn sits at n + 1; for example, TERMINAL10 is at 0x0b.
            /// </summary>
            TERMINAL1 = 0x02,
            TERMINAL2 = 0x03,
            TERMINAL3 = 0x04,
            TERMINAL4 = 0x05,
            TERMINAL5 = 0x06,
            TERMINAL6 = 0x07,
            TERMINAL7 = 0x08,
            TERMINAL8 = 0x09,
            TERMINAL9 = 0x0a,
            TERMINAL10 = 0x0b,
            TERMINAL11 = 0x0c,
            TERMINAL12 = 0x0d,
            TERMINAL13 = 0x0e,
            TERMINAL14 = 0x0f,
            TERMINAL15 = 0x10,
            TERMINAL16 = 0x11,
            TERMINAL17 = 0x12,
            TERMINAL18 = 0x13,
            TERMINAL19 = 0x14,
            TERMINAL20 = 0x15,
            TERMINAL21 = 0x16,
            TERMINAL22 = 0x17,
            TERMINAL23 = 0x18,
            TERMINAL24 = 0x19,
            TERMINAL25 = 0x1A,
            TERMINAL26 = 0x1B,
            TERMINAL27 = 0x1C,
            TERMINAL28 = 0x1D,
            TERMINAL29 = 0x1E,
            TERMINAL30 = 0x1F,

            TERMINAL_ALL = 0x20,
            TERMINAL_INTERPRETER1 = 0x21,
            TERMINAL_INTERPRETER2 = 0x22,
            TERMINAL_INTERPRETER3 = 0x23,
            TERMINAL_INTERPRETER4 = 0x24,

            TERMINAL_SERVICE = 0xfe,

            TERMINAL_NONE = 0xff
        }
    }
}
