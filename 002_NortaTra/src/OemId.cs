/*
 * Lists the OEM choices, with Undefined at 0 so a default value is undefined, and the rest
 * counting up from 1.
 */
namespace NortaTra
{
    /*------------------*/
    /* OEM preferences  */
    /*------------------*/
    public enum OemId
    {
        Undefined = 0,

        Tordeza,

        /* OEM1 */
        OEM1,

        /* OEM2 */
        OEM2,

        /* OEM3 */
        OEM3
    }

}
