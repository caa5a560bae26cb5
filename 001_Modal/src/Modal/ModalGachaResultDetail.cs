/*
 * Lists the per-cosplay summaries built by ModalGachaResult. OnAwake hides the list and
 * subscribes, and Start asks the temp store for "ModalGachaResultDetail". SetView keeps the list
 * and shows the rows. Each row asks for its entry by index on "GachaResultDetailListIn" and gets
 * it back on a topic ending in that index.
 */
using Cosplayers;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Kuchen;
using EasyMVC;
using EasyMVC.AppCore;
using EasyMVC.Scene;
using EasyMVC.Scene.AppCore;
using EasyMVC.Service.Wap;
using EasyMVC.UIKit;
using GalmeNo;

namespace Modal {
	/// <summary>
	/// ガチャ結果一覧
	/// </summary>
	public class ModalGachaResultDetail : ModalBase {
		public GameObject resultList;
		
		List<GachaResultData> prizes = new List<GachaResultData>();

		// Use this for initialization
		protected override void OnAwake() {
			resultList.SetActive(false);

			// 結果一覧のパラメータ受け取る
			this.Subscribe<List<GachaResultData>>("Topic.Temp.Result.ModalGachaResultDetail", (listGachaResultData) => {
				SetView(listGachaResultData);
			});

			this.Subscribe<int>("Topic.Temp.Result.GachaResultDetailListIn", (index) => {
				// Indexes past the end get no reply, so those rows stay empty.
				if (index >= prizes.Count) {
					return;
				}
				this.Publish<GachaResultData>(string.Format("Topic.Temp.Result.GachaResultDetailListIn.{0}", index), prizes[index]);
			});
		}

		void Start() {
			this.Publish<string>("Topic.Temp.Request", "ModalGachaResultDetail");
		}

		private void SetView(List<GachaResultData> listGachaResultData) {
			prizes = listGachaResultData;
			resultList.SetActive(true);
		}
	}
}
