/*
 * Explains that the user lacks an item and offers to go to the matching shop. OnAwake plays the
 * error sound and subscribes to the ModalItemShortage result topic. Start then requests that key,
 * and callers such as the medal tab store the kind under it beforehand. When the kind arrives,
 * SetView fills the message texts and item image for that kind and attaches the OK handler.
 * OpenShop closes this modal and opens the coin, medal or bag shop. Coin and CoinPurchase both
 * lead to the coin shop.
 */
using Kuchen;
using Parts;
using UnityEngine;
using UnityEngine.UI;

namespace Modal
{
    public class ModalItemShortage : ModalBase
    {
        public Text               textShortage;
        public Text               textShortageWarning;
        public Text               textShopInduction;
        public Button             buttonOk;
        public PartsImageChangerByItemType imageChange;

        public enum ShortageKind
        {
            Coin,
            CoinPurchase,
            Medal,
            Bag

        }

        private ShortageKind shortageKind;

        protected override void OnAwake()
        {
            gameObject.Publish("Audio.Play.Single.SE", "Error");

            // Subscribing in OnAwake makes the handler exist before Start publishes its request.
            gameObject.Subscribe<ShortageKind>(
                "Topic.Temp.Result.ModalItemShortage",
                kind =>
                {
                    shortageKind = kind;
                    SetView();
                }
            );
        }

        private void Start()
        {
            gameObject.Publish("Topic.Temp.Request", "ModalItemShortage");
        }

        private void SetView()
        {
            switch (shortageKind)
            {
                // CoinPurchase and Coin share the warning, the prompt and the image. Only the
                // first line of text differs between them.
                case ShortageKind.CoinPurchase:
                    textShortage.text = L10n.Get("有償きんのたまが足りません。");
                    textShortageWarning.text = L10n.Get("※13さいみまん\nゲーム内できんのたまの購入はできません。");
                    textShopInduction.text = L10n.Get("きんのたまショップへ行く？");
                    imageChange.SetItemType(ItemType.Kind.GoldBall);
                    break;
                case ShortageKind.Coin:
                    textShortage.text = L10n.Get("きんのたまが足りません。");
                    textShortageWarning.text = L10n.Get("※13さいみまん\nゲーム内できんのたまの購入はできません。");
                    textShopInduction.text = L10n.Get("きんのたまショップへ行く？");
                    imageChange.SetItemType(ItemType.Kind.GoldBall);
                    break;
                case ShortageKind.Medal:
                    textShortage.text = L10n.Get("メダルが足りません。");
                    // Medal and Bag have no age warning, so the warning text is hidden rather than
                    // rewritten.
                    textShortageWarning.gameObject.SetActive(false);
                    textShopInduction.text = L10n.Get("メダルショップへ行く？");
                    imageChange.SetItemType(ItemType.Kind.Medal);
                    break;
                case ShortageKind.Bag:
                    textShortage.text = L10n.Get("バッグが足りません。");
                    textShortageWarning.gameObject.SetActive(false);
                    textShopInduction.text = L10n.Get("バッグショップへ行く？");
                    imageChange.SetItemType(ItemType.Kind.Bag);
                    break;

            }

            // Added inside SetView, so one listener is attached for each result received, and OK
            // does nothing until a result has arrived.
            buttonOk.onClick.AddListener(OpenShop);
        }

        private void OpenShop()
        {
            // The close is published before the open, so the shop opens after this modal has been
            // dismissed.
            gameObject.Publish("Modal.Close");
            switch (shortageKind)
            {
                // Both coin kinds fall through to the same coin shop.
                case ShortageKind.Coin:
                case ShortageKind.CoinPurchase:
                    gameObject.Publish("Modal.Open", ButtonModalOpen.Modal.ModalItemShopCoin.ToString());
                    break;
                case ShortageKind.Medal:
                    gameObject.Publish("Modal.Open", ButtonModalOpen.Modal.ModalItemShopMedal.ToString());
                    break;
                case ShortageKind.Bag:
                    gameObject.Publish("Modal.Open", ButtonModalOpen.Modal.ModalItemShopBag.ToString());
                    break;
            }
        }
    }
}
