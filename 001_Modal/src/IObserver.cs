/// <summary>
/// Told by an Observable when its value changes.
/// </summary>
public interface IObserver
{
	void OnNotify();
}
