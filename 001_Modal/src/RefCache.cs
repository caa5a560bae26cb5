/// <summary>
/// Static shortcut to ReferenceCache.instance.
/// </summary>
public static class RefCache
{
	/// <returns>null when the key is missing or holds another type</returns>
	public static T Get<T>(string key) where T : class
	{
		return ReferenceCache.instance.Get<T>(key);
	}

	public static bool Contains(string key)
	{
		return ReferenceCache.instance.HasKey(key);
	}

	public static void Set(string key, object reference)
	{
		ReferenceCache.instance.Set(key, reference);
	}

	public static void Remove(string key)
	{
		ReferenceCache.instance.RemoveKey(key);
	}
}
