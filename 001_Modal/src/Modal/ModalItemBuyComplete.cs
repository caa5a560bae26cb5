/*
 * Shows the purchase result screen from parameters that OpenComplete stored under
 * ModalItemBuyComplete. Start requests them, and the subscription set in OnAwake records the shop
 * type and item number and fills the view. Coin and Medal look up their master row by id to print
 * the count, and Bag only changes the icon. Every type ends by showing the current coin total.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Kuchen;
using Api;
using Parts;

namespace Modal
{
	public class ModalItemBuyComplete : ModalBase
	{
		public PartsImageChangerByItemType imageChanger;
		public Text textResult;
		public Text textAmountDescription;
		public Text textAmount;
		private ModalItemShop.ShopType shopType;
		private int shopItemNo;
		
		protected override void OnAwake()
		{
			this.Subscribe<Dictionary<string, object>>("Topic.Temp.Result.ModalItemBuyComplete",
			                                           (Dictionary<string, object> param) => {
				this.shopType = (ModalItemShop.ShopType)param["shopType"].ToInt();
				this.shopItemNo = param["shopItemNo"].ToInt();
				this.SetView();
			});
		}

		void Start()
		{
			this.Publish("Topic.Temp.Request", "ModalItemBuyComplete");
		}
		
		void SetView ()
		{
			switch (shopType) {
			case ModalItemShop.ShopType.Coin:
				this.imageChanger.SetItemType(ItemType.Kind.GoldBall);
				var paymentCoinList = GameData.masterData.GetList("payment_coin");
				var paymentCoin = (PaymentCoin)paymentCoinList.Find(d => d["id"].ToInt() == this.shopItemNo);
				this.textResult.text = L10n.Format("きんのたま <color=#ffd800>{0}</color>こを購入しました！", paymentCoin.coin_num);
				break;
			case ModalItemShop.ShopType.Medal:
				this.imageChanger.SetItemType(ItemType.Kind.Medal);
				// Uses the same filter as ModalItemBuyConfirmMedal, shop_id 1000, so the id lookup
				// matches the row that the confirm screen offered.
				var coinItemList = GameData.masterData.GetList("coin_item").FindAll(d => d["shop_id"].ToInt() == 1000);
				var coinItem = (CoinItem)coinItemList.Find(d => d["id"].ToInt() == this.shopItemNo);
				this.textResult.text = L10n.Format("メダル <color=#ffd800>{0}</color>枚を購入しました！", coinItem.num);
				break;
			case ModalItemShop.ShopType.Bag:
				this.imageChanger.SetItemType(ItemType.Kind.Bag);
				break;
			}
			this.textAmountDescription.text = L10n.Get("きんのたま所持数");
			this.textAmount.text = GameData.userData.GetCoinFull().ToString();
		}
	}
}
