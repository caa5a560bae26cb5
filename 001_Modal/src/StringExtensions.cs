/// <summary>
/// Converts strings to bool, int, long, float or double. Lexical.Cast wraps a string in a
/// LexicalCastResult, whose implicit operators parse the string when the result is assigned to a
/// typed variable, so int n = Lexical.Cast("42") gives 42. StringExtensions offers the same parses
/// as extension methods.
/// </summary>
public class Lexical
{
	public static LexicalCastResult Cast(string from)
	{
		return new LexicalCastResult(from);
	}
}


public class LexicalCastResult
{
	string from = string.Empty;

	public LexicalCastResult(string from)
	{
		this.from = from;
	}

	/// <summary>
	/// Returns the wrapped string unchanged, so the result can also be assigned to a string without
	/// parsing.
	/// </summary>
	public static implicit operator string(LexicalCastResult result)
	{
		return result.from;
	}

	public static implicit operator bool(LexicalCastResult result)
	{
		return bool.Parse(result.from);
	}

	public static implicit operator int(LexicalCastResult result)
	{
		return int.Parse(result.from);
	}

	public static implicit operator long(LexicalCastResult result)
	{
		return long.Parse(result.from);
	}

	public static implicit operator float(LexicalCastResult result)
	{
		return float.Parse(result.from);
	}

	public static implicit operator double(LexicalCastResult result)
	{
		return double.Parse(result.from);
	}
}

public static class StringExtensions
{
	public static bool ToBool(this string self)
	{
		return bool.Parse(self);
	}

	public static int ToInt(this string self)
	{
		return int.Parse(self);
	}

	public static long ToLong(this string self)
	{
		return long.Parse(self);
	}

	public static float ToFloat(this string self)
	{
		return float.Parse(self);
	}
}
