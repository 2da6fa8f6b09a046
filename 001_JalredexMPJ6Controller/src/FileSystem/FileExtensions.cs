/*
 * Shared file-extension constants, each including its leading dot, so they can be compared with
 * Path.GetExtension results or appended to a base file name.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
	public static class FileExtensions
	{
		public const string Xml = ".xml";
		public const string Mpj = ".mpj";
		public const string Stu = ".stu";
		public const string Lst = ".lst";
		public const string Csv = ".csv";
		public const string Txt = ".txt";
		public const string Sou = ".sou";
		public const string Json = ".json";
		public const string Sds = ".sds";
		public const string Wav = ".wav";
		public const string Mp3 = ".mp3";
		public const string Jpeg = ".jpeg";
		public const string Jpg = ".jpg";
		public const string Png = ".png";
		public const string Bmp = ".bmp";
	}
}
