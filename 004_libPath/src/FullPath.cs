using System;
using System.IO;

namespace libPath
{
	public class FullPath
	{
		/// <summary>
		/// Returns the folder of a file, ending with the separator.
		/// </summary>
		public static String getPath(String pPath)
		{
			return pPath.Substring(0, pPath.LastIndexOfAny(new Char [] {Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar}) + 1);
		}

		/// <summary>
		/// Returns the file name with its extension.
		/// </summary>
		public static String getFileName(String pPath)
		{
			return Path.GetFileName(pPath);
		}

		/// <summary>
		/// Returns the file name without folder and extension.
		/// </summary>
		public static String getFileNameWithoutExtension(String pPath)
		{
			return Path.GetFileNameWithoutExtension(pPath);
		}
	}
}
