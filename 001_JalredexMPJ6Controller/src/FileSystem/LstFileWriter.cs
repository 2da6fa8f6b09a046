/*
 * Writes .lst files exactly as MpjFileWriter does, through its inherited static Write.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    internal class LstFileWriter : MpjFileWriter
    {
    }
}
