// The game's collection helpers: the numbered assets of a Resources folder as a list, and a list as an array.
using System.Collections.Generic;
using UnityEngine;

public static class CollectionUtils
{
	/// <summary>
	/// Loads folder/first, folder/first+1, ... from Resources until a number is missing, so the
	/// list index is the asset's number minus first.
	/// </summary>
	public static List<T> LoadList<T>(string folder, int first = 0) where T : Object
	{
		List<T> list = new List<T>();
		for (int i = first; ; i++)
		{
			T item = Resources.Load(folder + "/" + i) as T;
			if (item == null)
			{
				return list;
			}
			list.Add(item);
		}
	}

	public static T[] ToArray<T>(List<T> list)
	{
		return list.ToArray();
	}
}
