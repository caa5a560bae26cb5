/// <summary>
/// Base of the master record types that read a master row into T.
/// </summary>
public class RecordBase<T> where T : RecordBase<T> {
}
