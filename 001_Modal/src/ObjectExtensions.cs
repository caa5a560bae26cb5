/// <summary>
/// Parses an object's ToString text into bool, int, long or float; only ToBool returns false for
/// null instead of parsing.
/// </summary>
public static class ObjectExtensions
{
	public static bool ToBool(this object self)
	{
		return self != null && bool.Parse(self.ToString());
	}

	public static int ToInt(this object self)
	{
		return int.Parse(self.ToString());
	}

	public static long ToLong(this object self)
	{
		return long.Parse(self.ToString());
	}

	public static float ToFloat(this object self)
	{
		return float.Parse(self.ToString());
	}
}
