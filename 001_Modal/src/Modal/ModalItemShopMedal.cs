/*
 * Medal tab of the shop. It lists "coin_item" master entries whose "shop_id" equals 1000, sorted
 * by "sort", and it blocks purchases the user cannot afford in coins. Start filters and sorts the
 * entries, then wires one button per entry using the entry id as the item number. On a press, the
 * validation hook finds the entry by that id and compares the user's CoinSum with its coin_price.
 * If the user is short, it stores ShortageKind.Coin for ModalItemShortage and opens that modal
 * instead of continuing.
 */
using System.Collections.Generic;
using System.Linq;
using Kuchen;
using UnityEngine;
using UnityEngine.UI;

namespace Modal
{
    public class ModalItemShopMedal : ModalItemShopBase
    {
        protected override ModalItemShop.ShopType selectedShopType { get { return ModalItemShop.ShopType.Medal; } }

        private List<Dictionary<string,string>> coinItem;

        private void Start()
        {
            coinItem = GameData.masterData.GetList("coin_item")
                .FindAll(d => d["shop_id"].ToInt() == 1000);

            // Sorting happens only when at least one entry matched. An empty list is kept as it
            // is, and every button is then hidden.
            if (coinItem.Count > 0)
            {
                coinItem = coinItem.OrderBy(d => d["sort"].ToInt()).ToList();
            }

            SetButton();
        }

        protected override bool IsValidateButtonEvent(int buttonNo)
        {
            CoinItem selectedItemData = (CoinItem) coinItem.Find(d => d["id"].ToInt() == buttonNo);

            // The check passes when CoinSum is at least coin_price. For example, a sum of 50
            // against a price of 80 fails and opens the shortage modal.
            if (GameData.userData.GetInt(Api.Key.CoinSum) >= selectedItemData.coin_price)
            {
                return true;
            }
            else
            {
                // The kind is stored before the modal opens, so ModalItemShortage finds it when it
                // requests its temp data.
                gameObject.Publish("Topic.Temp.Set", "ModalItemShortage", ModalItemShortage.ShortageKind.Coin);
                gameObject.Publish("Modal.Open", ButtonModalOpen.Modal.ModalItemShortage.ToString());
                return false;
            }
        }


        private void SetButton()
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                if (i >= coinItem.Count)
                {
                    buttons[i].gameObject.SetActive(false);
                    continue;
                }

                CoinItem  data      = (CoinItem) coinItem[i];
                Text      textPrice = buttons[i].transform.FindChild("ImageBuyPriceBackground/TextPrice").GetComponent<Text>();
                Text      textCount = buttons[i].transform.FindChild("TextBuyCount").GetComponent<Text>();

                textPrice.text = data.coin_price.ToString();
                // The count label is the entry's num formatted through L10n.
                textCount.text = L10n.Format("{0}枚", data.num);

                AddButtonEvent(buttons[i], data.id);
            }
        }
    }
}
