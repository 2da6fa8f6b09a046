/*
 * Loads a ClassGroupDatabase from an MPJ-format file and clears its IsModified flag, so a freshly
 * read database counts as unchanged.
 */
using Jalredex.MPJ6Controller.FileSystem;

namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
    public class ClassGroupDatabaseReader
    {
        public static ClassGroupDatabase Read(string fileName)
        {
            var database = MpjFileReader.Read(fileName, typeof(ClassGroupDatabase)) as ClassGroupDatabase;          
            database.IsModified = false;
            return database;
        }

    }
}
