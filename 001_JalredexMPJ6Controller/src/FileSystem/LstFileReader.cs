/*
 * Reads .lst files exactly as MpjFileReader does, through its inherited static Read.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    internal class LstFileReader : MpjFileReader
    {
    }
}
