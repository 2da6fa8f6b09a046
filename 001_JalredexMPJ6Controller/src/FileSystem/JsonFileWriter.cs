/*
 * Serializes any object to a file as indented JSON with Newtonsoft's default settings.
 * File.CreateText overwrites an existing file, and the using block closes it.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace Jalredex.MPJ6Controller.FileSystem
{
    public class JsonFileWriter
    {
        public static void Write(String fileName, Object obj)
        {
            using (StreamWriter textWriter = File.CreateText(fileName))
            {
                var serializer = new JsonSerializer();
                serializer.Formatting = Formatting.Indented;
                serializer.Serialize(textWriter, obj);
            }
        }
    }
}
