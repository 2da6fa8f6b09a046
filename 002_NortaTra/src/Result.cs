/*
 * Two-valued outcome in which Failed is 0, so a default Result reads as failure.
 */
namespace NortaTra
{
    /*------------------*/
    /*  Results         */
    /*------------------*/
    public enum Result
    {
        Failed = 0,
        Success
    };

}
