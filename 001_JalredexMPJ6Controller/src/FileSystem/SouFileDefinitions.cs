/*
 * Code page for written .sou files; it resolves only after CodePagesEncodingProvider is
 * registered.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    public class SouFileDefinitions
    {
        public const string FileEncoding = "windows-1250";
    }
}
