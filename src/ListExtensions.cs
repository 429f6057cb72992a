using System.Collections.Generic;
using UnityEngine;

public static class ListExtensions
{
	/// <summary>
	/// Removes a random element and returns it; an empty list throws.
	/// </summary>
	public static T PopRandom<T>(this List<T> list)
	{
		var index = Random.Range(0, list.Count);
		var item = list[index];
		list.RemoveAt(index);
		return item;
	}
}
