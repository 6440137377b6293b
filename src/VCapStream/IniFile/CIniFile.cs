/*
 * Loads an ini file into memory as an ordered list of sections, each an ordered list of key/value
 * pairs, and serves reads and writes through a three-part indexer that matches section and key
 * names without regard to case. Every write through the indexer rewrites the whole file from that
 * in-memory list via Save. Any line that was neither a header nor a key=value line when the file
 * was loaded is therefore lost.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IniFile
{
	/// <summary>
	/// A plain ini file ("[section]" lines, then "key=value" lines). It is read when created and
	/// written back to disk on every change.
	/// </summary>
	public class CIniFile
	{
		private string m_sPath;
		private List<KeyValuePair<string, List<KeyValuePair<string, string>>>> m_lstSection;

		public CIniFile(string path)
		{
			m_sPath = path;
			m_lstSection = new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();
			if (!File.Exists(path)) {
				return;
			}
			List<KeyValuePair<string, string>> keys = null;
			foreach (string raw in File.ReadAllLines(path, Encoding.UTF8)) {
				string line = raw.Trim();
				if (line.StartsWith("[") && line.EndsWith("]")) {
					// A header that is repeated in the file, even in other case, reuses the first
					// section, so its keys are appended there.
					keys = GetSection(line.Substring(1, line.Length - 2), true);
				} else {
					int idx = line.IndexOf('=');
					// Lines before the first header are dropped, as are lines without '=' or
					// starting with it. Key and value are not trimmed, so 'a = b' gives key 'a '
					// and value ' b'.
					if ((keys != null) && (idx > 0)) {
						keys.Add(new KeyValuePair<string, string>(line.Substring(0, idx), line.Substring(idx + 1)));
					}
				}
			}
		}

		/// <summary>
		/// Reading gives def when the key is absent; writing stores the value, or removes the key
		/// when it is null, and saves the file.
		/// </summary>
		public string this[string section, string key, string def]
		{
			get {
				List<KeyValuePair<string, string>> keys = GetSection(section, false);
				int idx = FindKey(keys, key);
				return (idx < 0) ? def : keys[idx].Value;
			}
			set {
				// Removing a key from a section that does not exist creates nothing and does not
				// save.
				List<KeyValuePair<string, string>> keys = GetSection(section, value != null);
				int idx = FindKey(keys, key);
				if (value == null) {
					if (idx < 0) {
						return;
					}
					keys.RemoveAt(idx);
				} else if (idx < 0) {
					keys.Add(new KeyValuePair<string, string>(key, value));
				} else {
					keys[idx] = new KeyValuePair<string, string>(key, value);
				}
				Save();
			}
		}

		private List<KeyValuePair<string, string>> GetSection(string section, bool create)
		{
			foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> sec in m_lstSection) {
				if (string.Equals(sec.Key, section, StringComparison.OrdinalIgnoreCase)) {
					return sec.Value;
				}
			}
			if (!create) {
				return null;
			}
			List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
			m_lstSection.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(section, keys));
			return keys;
		}

		private static int FindKey(List<KeyValuePair<string, string>> keys, string key)
		{
			if (keys != null) {
				for (int i = 0; i < keys.Count; i++) {
					if (string.Equals(keys[i].Key, key, StringComparison.OrdinalIgnoreCase)) {
						return i;
					}
				}
			}
			return -1;
		}

		private void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> sec in m_lstSection) {
				sb.Append("[" + sec.Key + "]\r\n");
				foreach (KeyValuePair<string, string> kv in sec.Value) {
					sb.Append(kv.Key + "=" + kv.Value + "\r\n");
				}
			}
			// The file is written as UTF-8 without a byte order mark, with CRLF line ends.
			File.WriteAllText(m_sPath, sb.ToString(), new UTF8Encoding(false));
		}
	}
}
