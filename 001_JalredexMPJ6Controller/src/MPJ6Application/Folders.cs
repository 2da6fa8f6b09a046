/*
 * Default recording folder: an MPJ6 subfolder of the user's Music folder; this code does not
 * create it.
 */
using System;
using System.IO;

namespace Jalredex.MPJ6Controller.MPJ6Application
{
	public class Folders
	{
		public static string DefaultRecordingFolder
		{
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), "MPJ6");
			}
		}
	}
}
