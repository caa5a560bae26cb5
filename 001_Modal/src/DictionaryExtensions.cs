/*
 * IsMatch runs the predicate only when the key is present and returns false otherwise; Find
 * returns the first pair in enumeration order that satisfies the predicate, or a default pair when
 * none does.
 */
using System;
using System.Collections.Generic;

public static class DictionaryExtensions
{
	public static bool IsMatch<TKey, TValue>(this Dictionary<TKey, TValue> self, TKey key, Predicate<TValue> predicate)
	{
		return self.ContainsKey(key) && predicate(self[key]);
	}

	public static KeyValuePair<TKey, TValue> Find<TKey, TValue>(this Dictionary<TKey, TValue> self, Predicate<KeyValuePair<TKey, TValue>> predicate)
	{
		var enumerator = self.GetEnumerator();

		while (enumerator.MoveNext())
		{
			var pair = enumerator.Current;

			if (predicate(pair))
			{
				return pair;
			}
		}

		return default(KeyValuePair<TKey, TValue>);
	}
}
