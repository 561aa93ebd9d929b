// One bundle version of the game ("1.0.6"), compared with a saved version string number by number.
using System;

public class TrackedBundleVersionInfo
{
	private readonly string version;

	public TrackedBundleVersionInfo(string version)
	{
		this.version = version;
	}

	public override string ToString()
	{
		return version;
	}

	/// <summary>
	/// Compares the dot-separated numbers in turn; a missing or unreadable number counts as 0, so
	/// "1.0.6" is above "1.0" and above the empty string of a version never saved.
	/// </summary>
	private static int Compare(string a, string b)
	{
		string[] x = (a ?? "").Split('.');
		string[] y = (b ?? "").Split('.');
		for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
		{
			int p = 0, q = 0;
			if (i < x.Length) int.TryParse(x[i], out p);
			if (i < y.Length) int.TryParse(y[i], out q);
			if (p != q)
			{
				return p.CompareTo(q);
			}
		}
		return 0;
	}

	public static bool operator >(TrackedBundleVersionInfo a, string b)
	{
		return Compare(a.version, b) > 0;
	}

	public static bool operator <(TrackedBundleVersionInfo a, string b)
	{
		return Compare(a.version, b) < 0;
	}
}
