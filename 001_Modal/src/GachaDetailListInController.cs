using UnityEngine;
using InfiniteScroll;

/// <summary>
/// The prize list's part on its infinite list: hands each placed row its index.
/// </summary>
public class GachaDetailListInController : MonoBehaviour, IInfiniteScrollSetup {
	public void OnPostSetupItems() {}

	public void OnUpdateItem(int itemCount, GameObject obj) {
		obj.GetComponent<PartGachaDetailListIn>().OnUpdateItem(itemCount, obj);
	}
}
