/*
 * Saves a ClassGroupDatabase in MPJ format, then clears IsModified; if the write throws, the flag
 * stays set.
 */
using Jalredex.MPJ6Controller.FileSystem;

namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
    public class ClassGroupDatabaseWriter
    {
        public static void Write(string fileName, ClassGroupDatabase database)
        {
            MpjFileWriter.Write(fileName, database);
            database.IsModified = false;
        }
    }
}
