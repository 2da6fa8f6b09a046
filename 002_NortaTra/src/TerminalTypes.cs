/*
 * Numbers the terminals and the terminal hardware types. The two master terminals take 0 and 1,
 * the forty regular terminals 2 through 41, and TERMINAL_MAX_COUNT (42) counts all of them, so it
 * can size a per-terminal array. Aliases mark the regular range and the interpreter devices, while
 * the special addresses for all, service and none lie above that range.
 */
namespace NortaTra
{
    /*-------------------------*/
    /*  Definition of terminals. */
    /*-------------------------*/
    public enum ENUM_TERMINALS
    {
        TERMINAL_MASTER1,

        TERMINAL_MASTER2,

        TERMINAL1,
        TERMINAL2,
        TERMINAL3,
        TERMINAL4,
        TERMINAL5,
        TERMINAL6,
        TERMINAL7,
        TERMINAL8,
        TERMINAL9,
        TERMINAL10,
        TERMINAL11,
        TERMINAL12,
        TERMINAL13,
        TERMINAL14,
        TERMINAL15,
        TERMINAL16,
        TERMINAL17,
        TERMINAL18,
        TERMINAL19,
        TERMINAL20,
        TERMINAL21,
        TERMINAL22,
        TERMINAL23,
        TERMINAL24,
        TERMINAL25,
        TERMINAL26,
        TERMINAL27,
        TERMINAL28,
        TERMINAL29,
        TERMINAL30,
        TERMINAL31,
        TERMINAL32,
        TERMINAL33,
        TERMINAL34,
        TERMINAL35,
        TERMINAL36,
        TERMINAL37,
        TERMINAL38,
        TERMINAL39,
        TERMINAL40,

        TERMINAL_MAX_COUNT,

        TERMINAL_FIRST = TERMINAL1, /* first real terminal */
        TERMINAL_LAST = TERMINAL40, /* last real terminal */

        TERMINAL_INTERPRETER1 = TERMINAL29, /* first device for the interpreter */
        TERMINAL_INTERPRETER2 = TERMINAL30, /* second device for the interpreter */
        /// <summary>
        /// The interpreter aliases are not ascending: the third and fourth map to TERMINAL27 and
        /// TERMINAL28 (values 28 and 29), below the first two at 30 and 31.
        /// </summary>
        TERMINAL_INTERPRETER3 = TERMINAL27, /* third device for the interpreter */
        TERMINAL_INTERPRETER4 = TERMINAL28, /* forth device for the interpreter */

        /// <summary>
        /// 0xA0, 0xFE and 0xFF (160, 254, 255) all exceed TERMINAL_MAX_COUNT, so they must not
        /// index a per-terminal array.
        /// </summary>
        TERMINAL_ALL = 0xA0,
        TERMINAL_SERVICE = 0xFE,
        TERMINAL_NONE = 0xFF
    }

    public enum TERMINAL_TYPE
    {
        /// <summary>
        /// UNKNOWN is 0, so a default TERMINAL_TYPE reads as unknown.
        /// </summary>
        TERMINAL_TYPE_UNKNOWN,
        TERMINAL_TYPE_MPJ_SU3,
        TERMINAL_TYPE_MPJ_SU4
    }

}
