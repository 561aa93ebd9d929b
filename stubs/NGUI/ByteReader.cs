// Stand-in for NGUI 2.x (Tasharen): ByteReader, reads the lines of a TextAsset, and NGUI's `key = value` files.
using System.Collections.Generic;
using UnityEngine;

public class ByteReader
{
	readonly string[] mLines;
	int mIndex;

	public ByteReader(TextAsset asset)
	{
		mLines = Lines(asset.text);
	}

	static string[] Lines(string text)
	{
		return text.TrimStart('\uFEFF').Split('\n');
	}

	/// <summary>The next line that is not blank, without its line break; null at the end.</summary>
	public string ReadLine()
	{
		while (mIndex < mLines.Length)
		{
			string line = mLines[mIndex++].TrimEnd('\r');
			if (line.Trim().Length > 0) return line;
		}
		return null;
	}

	/// <summary>Reads the remaining `key = value` lines (split at the first '=', both sides trimmed, "\n" written as
	/// backslash-n in either); lines starting with "//" and lines without '=' are skipped; a later key wins.</summary>
	public Dictionary<string, string> ReadDictionary()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		string line;
		while ((line = ReadLine()) != null)
		{
			if (line.TrimStart().StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq < 0) continue;
			dict[Unescape(line.Substring(0, eq).Trim())] = Unescape(line.Substring(eq + 1).Trim());
		}
		return dict;
	}

	static string Unescape(string s)
	{
		return s.Replace("\\n", "\n");
	}
}
