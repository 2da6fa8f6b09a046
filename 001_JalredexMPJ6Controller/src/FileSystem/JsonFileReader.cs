/*
 * Deserializes a JSON file into the requested runtime type with a default Newtonsoft.Json
 * serializer. Callers cast the returned object, and the file is closed on exit.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace Jalredex.MPJ6Controller.FileSystem
{
    public class JsonFileReader
    {
        public static object Read(string filename, Type type)
        {
            using (StreamReader file = File.OpenText(filename))
            {
                JsonSerializer serializer = new JsonSerializer();
                return serializer.Deserialize(file, type);
            }
        }
    }
}
