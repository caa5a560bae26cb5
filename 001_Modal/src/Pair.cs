/// <summary>
/// A mutable pair of values; Set reassigns both fields just as the constructor does.
/// </summary>
public struct Pair<T1, T2>
{
	public T1 first;
	public T2 second;

	public void Set(T1 first, T2 second)
	{
		this.first = first;
		this.second = second;
	}

	public Pair(T1 first, T2 second)
	{
		this.first = first;
		this.second = second;
	}
}
