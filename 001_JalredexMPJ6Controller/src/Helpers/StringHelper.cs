using System.IO;
using System.Linq;

namespace Jalredex.MPJ6Controller.Helpers
{
    /// <summary>
    /// String checks and clean-ups for user names, passwords and file names.
    /// </summary>
    public static class StringHelper
    {
        public static bool IsStringNotEmpty(string str)
        {
            return !string.IsNullOrWhiteSpace(str);
        }

        /// <summary>
        /// Replaces the characters a file name cannot hold with '_'.
        /// </summary>
        public static string ValidateFileName(string fileName)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                fileName = fileName.Replace(c, '_');
            }
            return fileName;
        }

        /// <summary>
        /// Keeps letters, digits, '.', '_' and '-' of a user name.
        /// </summary>
        public static string RemoveNotAllowedCharactersFromUserName(string userName)
        {
            return new string(userName.Where(c => char.IsLetterOrDigit(c) || c == '.' || c == '_' || c == '-').ToArray());
        }
    }
}
