/*
 * Writes .stu files exactly as MpjFileWriter does, through its inherited static Write.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    using System.Runtime.CompilerServices;

    internal class StuFileWriter : MpjFileWriter
    {
    }
}
