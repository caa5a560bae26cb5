using UnityEngine;
using Kuchen;
using InfiniteScroll;

/// <summary>
/// The draw's result list's part on its infinite list (InfiniteScrollWaitItemMax): takes the number
/// of costumes ("GachaResultDetailListInControllerItemMax") and then lets the list start; hands
/// each placed row its index and hides the rows past the number.
/// </summary>
public class GachaResultDetailListInController : MonoBehaviour, IInfiniteScrollSetup {
	int itemMax;

	void Start() {
		this.Subscribe<int>("Topic.Temp.Result.GachaResultDetailListInControllerItemMax", (max) => {
			itemMax = max;
			this.Publish("Topic.Complete.InfiniteScrollWaitItemMax");
		}).Once();
		this.Publish<string>("Topic.Temp.Request", "GachaResultDetailListInControllerItemMax");
	}

	public void OnPostSetupItems() {}

	public void OnUpdateItem(int itemCount, GameObject obj) {
		obj.SetActive(itemCount < itemMax);
		if (itemCount < itemMax) {
			obj.GetComponent<PartGachaResultDetailListIn>().OnUpdateItem(itemCount, obj);
		}
	}
}
