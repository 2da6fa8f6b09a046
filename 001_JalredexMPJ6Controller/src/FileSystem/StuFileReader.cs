/*
 * Reads .stu files exactly as MpjFileReader does, through its inherited static Read.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    public class StuFileReader : MpjFileReader
    {
    }
}
