/*
 * Holds back InfiniteScroll's Start until the "Topic.Complete.InfiniteScrollWaitItemMax" message
 * arrives, then runs it.
 */
using System.Collections;
using UnityEngine;
using Kuchen;

namespace InfiniteScroll{
	public class InfiniteScrollWaitItemMax : InfiniteScroll {

		protected override void Start() {
			//親クラスのStart()が実行されるのは、
			//このアイテム追加用アイテム自体もリストにあるため、
			//アイテムの最大数に達してないため、
			//親のStart()内が途中で停止してしまう。

			StartCoroutine("WaitItemMax");
		}

		/// <summary>
		/// This coroutine is started by its name string, so renaming the method stops it from
		/// running.
		/// </summary>
		private IEnumerator WaitItemMax(){
			yield return this.WaitForMessage ("Topic.Complete.InfiniteScrollWaitItemMax", 0f);
			base.Start ();
		}
	}
}
