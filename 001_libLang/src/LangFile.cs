using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;

namespace libLang
{
	public class LangFile
	{
		public static Hashtable getLabels(String pPath, String pLang)
		{
			Hashtable ret = new Hashtable();
			try
			{
				// Open the text file using a stream reader.
				StreamReader sr = File.OpenText(pPath + "/Languages/lang_" + pLang + ".ini");

				// Read each line and store its key=value pair.
				String line = sr.ReadLine();
				while(line != null)
				{
					String[] split = line.Split(new Char [] {'='});
					// Lines without exactly one '=' are skipped, so values containing '=' are
					// lost.
					if (split.Length == 2)
						ret.Add(split[0], split[1]);
					line = sr.ReadLine();
				}
				sr.Close();
			}
			catch(Exception ex)
			{
				// A duplicate key also lands here, returning only labels read before it.
				MessageBox.Show(ex.ToString());
			}
			return ret;
		}
	}
}
