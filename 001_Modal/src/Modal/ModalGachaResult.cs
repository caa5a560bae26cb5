/*
 * Shows the result of a gacha pull. OnAwake blocks the escape key, hides the buttons and both
 * result panels, and subscribes; Start then asks the temp store for "GachaTypeResult", and
 * SetParam handles only the first reply. SetParam decodes the gacha data and picks the single or
 * many panel by result count. The first time, it also builds one summary per cosplayId, tracks the
 * highest rarity, and stores the param marked "isView" with the summaries. A later reopen then
 * skips the animation and the voice. When the panel calls ResultCompleted, the buttons appear, the
 * voice plays and escape is allowed again. The repeat button stores confirm params and reopens the
 * matching confirm modal.
 */
using Cosplayers;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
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
using Parts;

namespace Modal {
	
	/// <summary>
	/// ガチャ結果
	/// </summary>
	public class ModalGachaResult : ModalBase {
		public GameObject resultOnce;
		public GameObject resultMany;
		public GameObject buttonOk;
		public GameObject buttonRepeat;
		public GameObject buttonDetail;

		/// <summary>
		/// True only on the first display, when param has no "isView" key.
		/// </summary>
		bool isAnimation;

		GachaUserData gachaUserData;
		GachaMaster.GachaType gachaType;
		GachaController.GachaTypeExec gachaTypeExec;
		/// <summary>
		/// Chooses between the multi-pull and single-pull voice sets.
		/// </summary>
		bool isResultMany;

		/// <summary>
		/// Starts at N and is only raised, through the &gt; test in SetParam, to the highest rarity
		/// among the grouped results.
		/// </summary>
		CosplayBase.Rare mostRareVoiceRate = CosplayBase.Rare.N;

		/// <summary>
		/// Awake関数
		/// </summary>
		protected override void OnAwake() {
			// Escape stays off until ViewResultCompleted turns it back on, so the modal cannot be
			// closed while results animate.
			this.Publish<bool>("Modal.OnClickEscapeKey", false);
			
			Button button = buttonRepeat.GetComponent<Button>();
			button.onClick.AddListener(ClickButtonRepeat);
			
			buttonOk.SetActive(false);
			buttonRepeat.SetActive(false);
			buttonDetail.SetActive(false);
			
			resultOnce.SetActive(false);
			resultMany.SetActive(false);

			SetSubscribe();
		}
		
		// Use this for initialization
		void Start () {
			this.Publish<string>("Topic.Temp.Request", "GachaTypeResult");
		}

		
		private void SetSubscribe() {
			// 初回実行受け取り
			this.Subscribe<Dictionary<string, object>>("Topic.Temp.Result.GachaTypeResult", (param) => {
				// Once() makes only the first temp reply drive the display.
				SetParam (param);
			}).Once();

			// 結果ボイス
			this.Subscribe("Gacha.ResultVoice", () => {
				if (isResultMany) {
					// Multi-pulls use the Garapon voice lines; SSR and SR share the same sound
					// effect and voice here.
					switch (mostRareVoiceRate) {
					case CosplayBase.Rare.SSR:
						// SSレアリティガラポン効果音
						this.Publish<string>("Audio.Play.OneShot.SE", "GachaSR");
						this.Publish<string, float>("Audio.Play.Delayed.VOICE", AudioUtil.GetSingleVoiceName(AudioUtil.Words.GaraponRank1), 1f);
						break;
					case CosplayBase.Rare.SR:
						// SRレアリティガラポン効果音
						this.Publish<string>("Audio.Play.OneShot.SE", "GachaSR");
						this.Publish<string, float>("Audio.Play.Delayed.VOICE", AudioUtil.GetSingleVoiceName(AudioUtil.Words.GaraponRank1), 1f);
						break;
					case CosplayBase.Rare.R:
						// Rレアリティガラポン効果音
						this.Publish<string>("Audio.Play.OneShot.SE", "GachaR");
						this.Publish<string, float>("Audio.Play.Delayed.VOICE", AudioUtil.GetSingleVoiceName(AudioUtil.Words.GaraponRank2), 1f);
						break;
					case CosplayBase.Rare.N:
						// Nレアリティガラポン効果音
						this.Publish<string>("Audio.Play.OneShot.SE", "GachaN");
						this.Publish<string, float>("Audio.Play.Delayed.VOICE", AudioUtil.GetSingleVoiceName(AudioUtil.Words.SayHitNormal), 1f);
						break;
					}
				} else {
					switch (mostRareVoiceRate) {
					case CosplayBase.Rare.SSR:
						// SSレアリティガチャ効果音
						this.Publish<string>("Audio.Play.OneShot.SE", "GachaSR");
						this.Publish<string, float>("Audio.Play.Delayed.VOICE", AudioUtil.GetSingleVoiceName(AudioUtil.Words.SSRare), 1f);
						break;
					case CosplayBase.Rare.SR:
						// SRレアリティガチャ効果音
						this.Publish<string>("Audio.Play.OneShot.SE", "GachaSR");
						this.Publish<string, float>("Audio.Play.Delayed.VOICE", AudioUtil.GetSingleVoiceName(AudioUtil.Words.SRare), 1f);
						break;
					case CosplayBase.Rare.R:
						// Rレアリティガチャ効果音
						this.Publish<string>("Audio.Play.OneShot.SE", "GachaR");
						this.Publish<string, float>("Audio.Play.Delayed.VOICE", AudioUtil.GetSingleVoiceName(AudioUtil.Words.Rare), 1f);
						break;
					case CosplayBase.Rare.N:
						// Nレアリティガチャ効果音
						this.Publish<string>("Audio.Play.OneShot.SE", "GachaN");
						this.Publish<string, float>("Audio.Play.Delayed.VOICE", AudioUtil.GetSingleVoiceName(AudioUtil.Words.Normal), 1f);
						break;
					}
				}
			}).Once();
		}
		
		private void SetParam(Dictionary<string, object> param) {
			// ガチャ情報
			gachaUserData = new GachaUserData(param["gachaUserData"] as Dictionary<string, object>);
			gachaType = (GachaMaster.GachaType)ObjectExtensions.ToInt(param["gachaType"]);
			gachaTypeExec = (GachaController.GachaTypeExec)ObjectExtensions.ToInt(param["gachaTypeExec"]);

			// 有償きんのたまで回しても1回を選択したらコインで回しているのでガチャ結果メッセージと同じ
			if (gachaTypeExec == GachaController.GachaTypeExec.Many && ! gachaUserData.isGachaManyPriceExec && gachaUserData.isGachaPriceExec) {
				// The downgrade also changes IsGachaRepeat and the exec type passed on to the
				// repeat confirm.
				gachaTypeExec = GachaController.GachaTypeExec.Once;
			}

			// ガチャ結果変換
			List<GachaResultData> gachaResult = ((List<Dictionary<string, object>>)param["gachaResult"]).ConvertAll(o => {
				return new GachaResultData(o);
			});

			// 表示コントローラー替え
			isAnimation = ! param.ContainsKey("isView");
			
			PartsGachaResultBase partsGachaResultBase;
			// More than one result uses the many panel; one result, or none, uses the single
			// panel.
			if (gachaResult.Count > 1) {
				partsGachaResultBase = resultMany.GetComponent<PartsGachaResultBase>();
				isResultMany = true;
			} else {
				partsGachaResultBase = resultOnce.GetComponent<PartsGachaResultBase>();
				isResultMany = false;
			}
			
			// 一覧で使用するパラメータ生成
			if (param.ContainsKey("isView")) {
				// ボイス未再生ならボイスをリピートしないように破棄しておく
				this.Unsubscribe("Gacha.ResultVoice");
			} else {
				// Marked before the same dictionary is stored below, so the stored copy later
				// opens without animation.
				param["isView"] = 1;
				List<GachaResultData> listGachaResultData = new List<GachaResultData> ();
				// Example: A level 1 to 2, A level 2 to 3, and B new become two entries: A from
				// level 1 to 3, and B with isNew kept.
				var resultGroup = gachaResult.GroupBy(o => o.cosplayId);
				foreach (var resultSameCosplay in resultGroup) {
					Dictionary<string, object> listGachaResultDictionary = new Dictionary<string, object>();
					foreach (var result in resultSameCosplay) {
						// The first result copies its fields; later results keep the lowest start
						// level and the highest end level.
						if (listGachaResultDictionary.Count == 0) {
							listGachaResultDictionary["cosplayId"] = result.cosplayId;
							listGachaResultDictionary["level"] = result.level;
							listGachaResultDictionary["levelAfter"] = result.levelAfter;
							listGachaResultDictionary["isNew"]  = result.isNew;
						} else {
							listGachaResultDictionary["level"]  = Mathf.Min(ObjectExtensions.ToInt(listGachaResultDictionary["level"]), result.level);
							listGachaResultDictionary["levelAfter"]  = Mathf.Max(ObjectExtensions.ToInt(listGachaResultDictionary["levelAfter"]), result.levelAfter);
							// isNew becomes "true" once any duplicate is new, otherwise it keeps
							// the earlier value.
							listGachaResultDictionary["isNew"]  = result.isNew ? "true" : listGachaResultDictionary["isNew"];
						}
					}
					
					GachaResultData listGachaResult = new GachaResultData(listGachaResultDictionary);
					listGachaResultData.Add(listGachaResult);
					
					// Rarity is read from each summary, so the voice follows the rarest distinct
					// cosplay.
					mostRareVoiceRate = listGachaResult.rare > mostRareVoiceRate ? listGachaResult.rare : mostRareVoiceRate;
				}
				
				// Stores the marked param for reopening, the summary list for
				// ModalGachaResultDetail, and the row count for the list controller.
				this.Publish<string, Dictionary<string, object>>("Topic.Temp.Set", "ModalGachaResult", param);
				this.Publish<string, List<GachaResultData>>("Topic.Temp.Set", "ModalGachaResultDetail", listGachaResultData);
				this.Publish<string, int>("Topic.Temp.Set", "GachaResultDetailListInControllerItemMax", listGachaResultData.Count);
			}

			partsGachaResultBase.gameObject.SetActive (true);
			// The panel calls ResultCompleted when it finishes, with or without animation.
			partsGachaResultBase.ViewStart(gachaResult, isAnimation, ResultCompleted);			
		}

		/// <summary>
		/// ガチャ結果後に再度できるかどうか
		/// </summary>
		/// <returns><c>true</c>, if gacha repeat was ised, <c>false</c> otherwise.</returns>
		bool IsGachaRepeat() {
			// Paid-coin pulls never offer a repeat.
			if (gachaTypeExec == GachaController.GachaTypeExec.Purchase) {
				return false;
			}

			// 残り回数
			if (gachaUserData.gachaLastCount == 0) {
				return false;
			}

			// A many pull can repeat only if its many price can still be paid.
			if (gachaTypeExec == GachaController.GachaTypeExec.Many && ! gachaUserData.isGachaManyPriceExec) {
				return false;
			}
			
			return true;
		}		

		/// <summary>
		/// 受け取りが終わったとき
		/// </summary>
		private void ResultCompleted () {
			StartCoroutine("ViewResultCompleted");
		}
		
		/// <summary>
		/// 受け取りが終わったとき
		/// </summary>
		/// <returns>The result completed.</returns>
		IEnumerator ViewResultCompleted() {
			// Waits one frame before showing the buttons.
			yield return null;

			bool isGachaRepeat = IsGachaRepeat();
			
			// 詳しく見るだけならポジションずらす
			if (! IsGachaRepeat()) {
				// With the repeat button hidden, detail moves to x -170 and OK to x 200 to fill
				// the gap.
				buttonDetail.transform.localPosition = new Vector2(-170, buttonDetail.transform.localPosition.y);
				buttonOk.transform.localPosition     = new Vector2(200, buttonOk.transform.localPosition.y);
			}
			
			buttonOk.SetActive(true);
			buttonRepeat.SetActive(isGachaRepeat);
			buttonDetail.SetActive(true);
			
			// Plays the rarity voice if the subscription is still live.
			this.Publish("Gacha.ResultVoice");
			this.Publish<bool>("Modal.OnClickEscapeKey", true);
		}

		
		/// <summary>
		/// 繰り返し処理
		/// </summary>
		private void ClickButtonRepeat() {
			// An expired gacha opens the update modal and stops here.
			if (! IsValidate(gachaUserData)) {
				return;
			}

			Dictionary<string, object> param = new Dictionary<string, object> {
				{ "gachaTypeExec", (int)gachaTypeExec },
				{ "gachaUserData", gachaUserData }
			};
			// The confirm params are stored before all modals close, so the confirm modal can read
			// "ModalGachaConfirm" when it opens.
			this.Publish<string, Dictionary<string, object>>("Topic.Temp.Set", "ModalGachaConfirm", param);
			this.Publish("Modal.CloseAll");
			
			// Coin and Event share the coin confirm and Medal uses the medal confirm; any other
			// type or exec value opens no modal after closing them all.
			if (gachaType == GachaMaster.GachaType.Coin || gachaType == GachaMaster.GachaType.Event) {
				switch (gachaTypeExec) {
				case GachaController.GachaTypeExec.Once:
				case GachaController.GachaTypeExec.Many:
					this.Publish<string>("Modal.Open", ButtonModalOpen.Modal.ModalGachaConfirmCoin.ToString());
					break;
				}
			} else if (gachaType == GachaMaster.GachaType.Medal) {
				switch (gachaTypeExec) {
				case GachaController.GachaTypeExec.Once:
				case GachaController.GachaTypeExec.Many:
					this.Publish<string>("Modal.Open", ButtonModalOpen.Modal.ModalGachaConfirmMedal.ToString());
					break;
				}
			}
		}
		
		/// <summary>
		/// 実行できるかどうか
		/// </summary>
		/// <returns><c>true</c>, if validate was ised, <c>false</c> otherwise.</returns>
		bool IsValidate(GachaUserData gachaUserData) {
			if (! gachaUserData.IsDateEnable()) {
				DataUpdate();
				return false;
			}
			
			return true;
		}
		
		private void DataUpdate () {
			// Unlike ModalGachaDetail, this opens the update modal without closing the others.
			this.Publish<string>("Modal.Open", ButtonModalOpen.Modal.ModalGachaDataUpdate.ToString());
		}
	}
}
