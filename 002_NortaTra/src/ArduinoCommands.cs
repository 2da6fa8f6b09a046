/*----------------------------------*/
/*	Some definitions on device commands. */
/*----------------------------------*/

using System;



namespace NortaTra
{
    /*-----------------------------*/
    /*	Definition terminal commands. */
    /*-----------------------------*/
    public enum ENUM_TERMINAL_COMMANDS
    {
        /// <summary>
        /// Command codes are explicit and not in ascending order (ARE_YOU_THERE at 162 follows
        /// GET_FIRMWARE_VERSION at 191), so each value must stay exactly as written, not be
        /// renumbered.
        /// </summary>
        TERMINAL_CMD_SET_VOLUME = 33,
        TERMINAL_CMD_SET_SWITCHES = 50,
        TERMINAL_CMD_SET_LEDS = 51,
        TERMINAL_CMD_SET_FLAGS = 52,
        TERMINAL_CMD_GET_FLAGS = 129,
        TERMINAL_CMD_GET_FIRMWARE_VERSION = 191,
        TERMINAL_CMD_ARE_YOU_THERE = 162,
        TERMINAL_CMD_ENTER_PROG_MODE = 241,
        TERMINAL_CMD_EXIT_PROG_MODE = 242,
        TERMINAL_CMD_SET_ADDRESS = 243,
        TERMINAL_CMD_GET_ADDRESS = 244,
        TERMINAL_CMD_SET_VOLUME_LUT = 245,
        TERMINAL_CMD_GET_VOLUME_LUT = 246,
        TERMINAL_CMD_SET_USER_VOLUME_LUT = 247,
        TERMINAL_CMD_GET_USER_VOLUME_LUT = 248,
        TERMINAL_CMD_SET_RAW_VOLUME = 249,

    }

    public enum ENUM_SYNC_SERIAL_SPEED
    {
        /// <summary>
        /// Speed indices grow as the named speed falls, from 0 for VERY_HIGH to 6 for EXTRA_LOW2,
        /// and 7 is marked reserved.
        /// </summary>
        SYNC_SERIAL_SPEED_VERY_HIGH = 0,
        SYNC_SERIAL_SPEED_HIGH = 1,
        SYNC_SERIAL_SPEED_MID = 2,
        SYNC_SERIAL_SPEED_LOW = 3,
        SYNC_SERIAL_SPEED_VERY_LOW = 4,
        SYNC_SERIAL_SPEED_EXTRA_LOW1 = 5,
        SYNC_SERIAL_SPEED_EXTRA_LOW2 = 6,
        SYNC_SERIAL_SPEED_RESERVED = 7,
        /// <summary>
        /// DEFAULT aliases VERY_HIGH at 0, so converting 0 back to a name may return either member.
        /// </summary>
        SYNC_SERIAL_SPEED_DEFAULT = 0,
        /// <summary>
        /// 0xFF (255) lies outside 0–7, so it cannot be mistaken for a real speed.
        /// </summary>
        SYNC_SERIAL_SPEED_INVALID = 0xFF
    }

    /*-----------------------*/
    /*	Definition terminal switches. */
    /*-----------------------*/
    [Flags]
    public enum ENUM_TERMINAL_MODULE_SWITCH
    {
        /// <summary>
        /// Each switch is a separate bit, so switches combine with OR; for example T2PAIR | T1INDIV
        /// is 5.
        /// </summary>
        T2PAIR = 1,
        T2INDIV = 2,
        T1INDIV = 4,
        T1PAIR = 8
    }

    /*--------------------------*/
    /*	Definition terminal parameters. */
    /*--------------------------*/
    internal enum ENUM_TERMINAL_PARAMS
    {
        /// <summary>
        /// Implicit numbering gives 0 to 4 in declaration order, so inserting a member shifts every
        /// later value.
        /// </summary>
        TEP_HEADPHONES = 0,
        TEP_MICROPHONE,
        TEP_MASTER_HEADPHONES,
        TEP_MASTER_MICROPHONE,
        TEP_TERMINAL_COMMAND
    }

    /*------------------------*/
    /*  Definition responses. */
    /*------------------------*/
    public enum ENUM_TERMINAL_RESPONSES
    {
        /// <summary>
        /// Response codes are explicit, and NO_RESPONSE at 0xFF (255) lies apart from the reply
        /// codes 240–253.
        /// </summary>
        TERMINAL_RES_ACK = 250,
        TERMINAL_RES_DATA = 253,
        TERMINAL_RES_ERROR = 240,
        TERMINAL_RES_INVALID_VALUE = 241,

        TERMINAL_NO_RESPONSE = 0xFF
    }

    public enum ENUM_VOLUME_LUT
    {
        /// <summary>
        /// 0 is reserved as invalid, so a zero-initialized value never names a table.
        /// </summary>
        VOLUME_LUT_INVALID_VALUE = 0,

        VOLUME_LUT_BF545B_21W_VER_1 = 1,
        VOLUME_LUT_MMBFJ112_6R_VER_1 = 2,
        VOLUME_LUT_MMBFJ112_6R_VER_2 = 3,
        VOLUME_LUT_MMBFJ112_6R_VER_3 = 4,
        VOLUME_LUT_MMBFJ112_6R_VER_4 = 5,
        VOLUME_LUT_MMBFJ112_6R_VER_5 = 6,
        VOLUME_LUT_MMBFJ112_6R_VER_6 = 7,
    
        /// <summary>
        /// The user table sits at 64, apart from the built-in tables 1–7; a value such as 8 cast
        /// into this enum names no member.
        /// </summary>
        VOLUME_LUT_USER = 64,

        VOLUME_LUT_NONE = 0xFF
    }

}
