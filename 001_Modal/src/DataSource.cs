/// <summary>
/// Holds a value whose protected setter notifies every registered observer after each assignment.
/// </summary>
public class DataSource<T> : Observable
{
	public DataSource(){}

	public T currentValue
	{
		get
		{
			return currentValue__;
		}
		
		protected set
		{
			currentValue__ = value;
			NotifyObservers();
		}
	}

	T currentValue__;
}
