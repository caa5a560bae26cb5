using System;
using System.Collections.Generic;
using System.Globalization;


// String と数値の暗黙的キャストをやめる
// Unity は実行環境が分散している上に、物によって実装がちがう

// Key が存在しない場合、Null を返すが、それが Default なのか？ 値としての Null なのか？


// 文字列と数値の暗黙的キャストをやめる
// Unity は実行環境が分散している上に、物によって実装がちがう

// Key が存在しない場合、Null を返すが、それが Default なのか？ 値としての Null なのか？

/// <summary>
/// Dictionary クラスの拡張メソッド
/// </summary>
public static class DictionaryExtends
{
	/// <summary>
	/// 条件を満たしているかどうか
	/// ※こちらはラムダ記法にしたかったがやめた
	/// </summary>
	/// <returns>true の時のみ処理が実行される。条件を満たしていない場合は処理は実行されない。</returns>
	/// <param name="key">key で指定した項目の値を value に渡し、条件が true の時処理を開始。</param>
	public static bool IsMatch<TKey, TValue>(Dictionary<TKey, TValue> self, TKey key, Predicator<TValue> predicator)
	{
		// A missing key gives false without calling the predicate, so a missing key and a failed
		// check look the same.
		return self.ContainsKey(key) && predicator(self[key]);
	}

	/// <summary>
	/// 述語型とは？
	/// 	http://e-words.jp/w/ee8ff0a240a2.html
	/// 	http://ja.wikipedia.org/wiki/%E8%BF%B0%E8%AA%9E
	/// </summary>
	public delegate bool Predicator<Type>(Type value);
}

public static class ObjectExtends
{
	/// <summary>
	/// Parses the ToString text, so a null throws, and a float value such as 1.5 fails ToInt.
	/// </summary>
	public static int ToInt(object self)
	{
		return int.Parse(self.ToString());
	}
	public static long ToLong(object self)
	{
		return long.Parse(self.ToString());
	}
	public static float ToFloat(object self)
	{
		// Written and parsed in the invariant culture, so a decimal point reads the same on every device.
		return float.Parse(Convert.ToString(self, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
	}
}

public static class StringExtends
{
	public static int ToInt(string self)
	{
		return int.Parse(self);
	}
	public static long ToLong(string self)
	{
		return long.Parse(self);
	}
	public static float ToFloat(string self)
	{
		return float.Parse(self, CultureInfo.InvariantCulture);
	}
}
