/*
 * Shows the prize list for one gacha. OnAwake hides the list and subscribes, and Start asks the
 * temp store for "ModalGachaDetail". When the stored GachaUserData arrives, an expired gacha
 * closes all modals and opens the data-update modal; otherwise the detail API is called with its
 * gachaId. The API result runs SetView, which checks the date again and turns each "prize" entry
 * into a RewardByItemId. It then sets the update-date text and shows the list. List rows then ask
 * for entries by index on "GachaDetailListIn" and get them back on a topic ending in that index.
 */
using Cosplayers;
using System;
using System.Collections.Generic;
using System.Collections;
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
	/// ガチャ賞品一覧
	/// </summary>
	public class ModalGachaDetail : ModalBase {
		public GameObject resultList;
		public Text textUpdateDate;

		GachaUserData gachaUserData;
		/// <summary>
		/// Filled by SetView in server order; the row index is the position in this list.
		/// </summary>
		List<Parts.RewardByItemId> prizeDetails = new List<Parts.RewardByItemId>();

		protected override void OnAwake() {
			resultList.SetActive(false);
			SetSubscribe();
		}
		
		// Use this for initialization
		void Start () {
			this.Publish<string>("Topic.Temp.Request", "ModalGachaDetail");
		}
		
		private void SetSubscribe() {
			this.Subscribe<GachaUserData>("Topic.Temp.Result.ModalGachaDetail", (GachaUserData gachaUserData__) => {
				gachaUserData = gachaUserData__;
				
				if (!gachaUserData.IsDateEnable()) {
					DataUpdate();
					return;
				}

				Dictionary<string, object> param = new Dictionary<string, object> {
					{ "gachaId", gachaUserData.gachaId }
				};
				this.Publish<Dictionary<string, object>>("Gacha.Api.Request.GachaDetail", param);
			});

			this.Subscribe<Dictionary<string, object>>("Gacha.Api.Result.GachaDetail", (response) => {
				StartCoroutine(SetView(response));
			});

			this.Subscribe<int>("Topic.Temp.Result.GachaDetailListIn", (index) => {
				// An index past the loaded prizes gets no reply, so the row stays unfilled.
				if (index >= prizeDetails.Count) {
					return;
				}
				this.Publish<Parts.RewardByItemId>(string.Format("Topic.Temp.Result.GachaDetailListIn.{0}", index), prizeDetails[index]);
			});
		}

		private IEnumerator SetView(Dictionary<string, object> param) {
			// gachaUserData is null if the API reply comes before the temp result, and the date
			// can run out while waiting, so both cases fall back to the update modal.
			if (gachaUserData == null || !gachaUserData.IsDateEnable()) {
				DataUpdate();
				yield break;
			}

			// Each prize must be a dictionary with itemId, kind, itemNum and recommend; the direct
			// cast throws on anything else.
			List<object> prizeList = param["prize"] as List<object>;
			foreach (object prizeObject in prizeList) {
				Dictionary<string, object> prize = (Dictionary<string, object>)prizeObject;

				Parts.RewardByItemId prizeDetail
					= Parts.RewardByItemId.GetInstatnce(
						ObjectExtensions.ToInt(prize["itemId"]),
						ObjectExtensions.ToInt(prize["kind"]),
						ObjectExtensions.ToInt(prize["itemNum"]),
						ObjectExtensions.ToInt(prize["recommend"])
				);

				prizeDetails.Add (prizeDetail);
			}

			textUpdateDate.text = L10n.Format(
				"{0} 更新"
				,gachaUserData.StartDate("yyyy/MM/dd")
			);

			// The list is shown only after prizeDetails is filled, so rows created by activating
			// it find their entries.
			resultList.SetActive(true);
		}


		private void DataUpdate() {
			// Other modals are closed first so the update modal is the only one left open.
			this.Publish("Modal.CloseAll");
			this.Publish<string>("Modal.Open", ButtonModalOpen.Modal.ModalGachaDataUpdate.ToString());
		}
	}
}
