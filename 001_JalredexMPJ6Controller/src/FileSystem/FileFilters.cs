/*
 * Builds localized filter strings in the description|pattern form used by file dialog filters.
 * Each property looks up its description text on every access and passes it, with an extension, to
 * FormatString. Combine joins several finished filters with a bar so a dialog can offer them as
 * alternatives.
 */
using Jalredex.MPJ6Controller.Localization;

namespace Jalredex.MPJ6Controller.FileSystem
{
    public static class FileFilters
    {
        public static string Xml
        {
            get
            {
                return FormatString(Globalization.GetString("FileDescriptionXML"), ".xml");
            }
        }

        public static string Mpj
        {
            get
            {
                return FormatString(Globalization.GetString("FileDescriptionMPJ"), ".mpj");
            }
        }

        public static string Stu
        {
            get
            {
                return FormatString(Globalization.GetString("FileDescriptionSTU"), ".stu");
            }
        }

        public static string Lst
        {
            get
            {
                return FormatString(Globalization.GetString("FileDescriptionLST"), ".lst");
            }
        }

        public static string Csv
        {
            get
            {
                return FormatString(Globalization.GetString("FileDescriptionCSV"), ".csv");
            }
        }

        public static string Txt
        {
            get
            {
                return FormatString(Globalization.GetString("FileDescriptionTXT"), ".txt");
            }
        }

        public static string Sou
        {
            get
            {
                return FormatString(Globalization.GetString("FileDescriptionSOU"), ".sou");
            }
        }

        public static string Json
        {
            get
            {
                return FormatString(Globalization.GetString("FileDescriptionJSON"), ".json");
            }
        }

        public static string Sds
        {
            get
            {
                return FormatString(Globalization.GetString("FileDescriptionSDS"), ".sds");
            }
        }

        public static string Wav
        {
            get
            {
                return FormatString(Globalization.GetString("FileDescriptionWAV"), ".wav");
            }
        }

        public static string Mp3
        {
            get
            {
                return FormatString(Globalization.GetString("FileDescriptionMP3"), ".mp3");
            }
        }

        /// <summary>
        /// The extension argument already contains the inner ;*. join, so the pattern becomes
        /// *.mp3;*.wav, one filter entry that matches both kinds. AllImages works the same way with
        /// four extensions.
        /// </summary>
        public static string AllAudio
        {
            get
            {
                return FormatString(Globalization.GetString("FileDescriptionAllAudioFiles"), ".mp3;*.wav");
            }
        }

        public static string AllImages
        {
            get
            {
                return FormatString(Globalization.GetString("FileDescriptionAllImageFiles"), ".jpeg;*.jpg;*.png;*.bmp");
            }
        }

        /// <summary>
        /// Each filter is already a description|pattern pair, so joining with a bar keeps the pairs
        /// aligned. For example, Combine(Csv, Txt) has four bar-separated parts.
        /// </summary>
        public static string Combine(string filter1, string filter2)
        {
            return filter1 + "|" + filter2;
        }

        public static string Combine(string[] filters)
        {
            return string.Join("|", filters);
        }

        /// <summary>
        /// Trace: the description CSV files with the extension .csv gives CSV files (*.csv)|*.csv,
        /// which is the shown text followed by the matching pattern.
        /// </summary>
        private static string FormatString(string description, string extension)
        {
            return string.Format(description + " (*" + extension + ")|*" + extension);
        }
    }
}
