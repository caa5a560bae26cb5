/*
 * Lazily created, process-wide single instance that maps string keys to object references, so code
 * can fetch them later by key and type.
 */
using System.Collections.Generic;


/// <summary>
/// コード内で取得が面倒な参照を取得しやすくする
/// </summary>
public class ReferenceCache
{
	/// <summary>
	/// volatile together with the lock below forms double-checked creation; once the instance
	/// exists, reads skip the lock.
	/// </summary>
	private static volatile ReferenceCache instance__;

	private ReferenceCache() {
		store = new Dictionary<string, object>();
	}

	private static object syncRoot__ = new object();

	public static ReferenceCache instance {
		get {
			if (instance__ != null) {
				return instance__;
			}

			lock (syncRoot__) {
				// 排他util
				return instance__ ?? (instance__ = new ReferenceCache());
			}
		}
	}

	/// <summary>
	/// Static, so every access through instance shares one map.
	/// </summary>
	private static Dictionary<string, object> store { get; set; }

	public void Set(string key, object reference) {
		// Null is ignored, so Set(key, null) leaves any earlier entry for that key in place.
		if (reference == null) {
			return;
		}
		store[key] = reference;
	}

	/// <typeparam name="Type">取得したい参照の型</typeparam>
	/// <param name="key">キャッシュの目印</param>
	/// <returns>キャッシュ先が見つからなかった場合は null が返る</returns>
	public Type Get<Type>(string key) where Type : class {
		// Returns null both for a missing key and for a stored object that is not a Type.
		return HasKey(key) ? store[key] as Type : null;
	}

	/// <returns><c>true</c>参照は存在した<c>false</c>参照は存在しない.</returns>
	/// <param name="key">キャッシュの目印</param>
	public bool HasKey(string key) {
		return store.ContainsKey(key);
	}

	public bool RemoveKey(string key) {
		return store.Remove(key);
	}

	/// <summary>
	/// キャッシュの削除
	/// </summary>
	public void Clear() {
		store.Clear();
	}
}
