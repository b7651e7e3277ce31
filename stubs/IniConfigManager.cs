// Stand-in for the maker's Branevik.Lib.Util.IniConfigManager, which can't be had.
using System;
using System.Collections.Generic;
using System.IO;

namespace Branevik.Lib.Util
{
	/// <summary>
	/// Writes keys to an INI file as the Windows profile functions do.
	/// </summary>
	public class IniConfigManager
	{
		private readonly string iniFile;

		public IniConfigManager(string iniFile)
		{
			this.iniFile = iniFile;
		}

		/// <summary>
		/// Sets the key in the section, creating the file, the section and the key as needed.  A key
		/// that stands already is replaced where it stands; every other line is kept.  Section and key
		/// names are compared ignoring case.
		/// </summary>
		public void WritePrivateProfileString(string section, string key, string value)
		{
			List<string> lines = new List<string>();

			if (File.Exists(iniFile)) {
				lines.AddRange(File.ReadAllLines(iniFile));
			}

			string keyLine = key + "=" + value;
			int sectionEnd = -1;
			int keyIndex = -1;

			for (int i = 0; i < lines.Count; i++) {
				string line = lines[i].Trim();

				if (line.StartsWith("[")) {
					if (sectionEnd >= 0) {
						break;
					}
					if (line.TrimEnd(']').Substring(1).Trim().Equals(section, StringComparison.OrdinalIgnoreCase)) {
						sectionEnd = i + 1;
					}
				}
				else if (sectionEnd >= 0) {
					int equalsIndex = line.IndexOf('=');

					if (equalsIndex > 0 && line.Substring(0, equalsIndex).Trim().Equals(key, StringComparison.OrdinalIgnoreCase)) {
						keyIndex = i;
						break;
					}
					if (line.Length > 0) {
						sectionEnd = i + 1;
					}
				}
			}

			if (keyIndex >= 0) {
				lines[keyIndex] = keyLine;
			}
			else {
				if (sectionEnd < 0) {
					lines.Add("[" + section + "]");
					sectionEnd = lines.Count;
				}

				lines.Insert(sectionEnd, keyLine);
			}

			File.WriteAllLines(iniFile, lines.ToArray());
		}
	}
}
