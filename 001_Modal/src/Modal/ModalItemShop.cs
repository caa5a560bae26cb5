/*
 * Shows one shop panel, chosen by a ShopType that arrives over the topic bus. OnAwake hides the
 * coin, medal and bag panels, sets up the free item button and subscribes to the ModalItemShop
 * result topic. Start then publishes a request for that same key, and the reply stores the type
 * and turns on the matching panel. The subscription is made in OnAwake so it already exists when
 * Start sends the request.
 */
using Kuchen;
using UnityEngine;
using UnityEngine.UI;

namespace Modal
{
    public class ModalItemShop : ModalBase
    {
        public GameObject shopCoin;
        public GameObject shopMedal;
        public GameObject shopBag;
        public GameObject shopCoinPlus;
        public Button    freeItemGet;

        public enum ShopType
        {
            Coin,
            Medal,
            Bag,
            Set
        }

        private ShopType shopType;

        protected override void OnAwake()
        {
            shopCoin.SetActive(false);
            shopMedal.SetActive(false);
            shopBag.SetActive(false);

            ViewFreeItemGet();

            gameObject.Subscribe<ShopType>("Topic.Temp.Result.ModalItemShop",
                shopType__ =>
                {
                    shopType = shopType__;
                    SetView();
                }
            );
        }

        private void Start()
        {
            gameObject.Publish("Topic.Temp.Request", "ModalItemShop");
        }

        private void ViewFreeItemGet()
        {
            // The button is either wired to publish "Ad.Open.FreeItemGet" or hidden. Its state is
            // decided once, at awake.
            if (AdWallOpenManager.IsFreeItemGet())
            {
                freeItemGet.onClick.AddListener(() =>
                {
                    gameObject.Publish("Ad.Open.FreeItemGet");
                });
            }
            else
            {
                freeItemGet.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Turns panels on but never off, so it relies on OnAwake having hidden them all first.
        /// </summary>
        private void SetView()
        {
            // The coin "plus" object is visible only for the Coin type and is hidden for every
            // other type.
            shopCoinPlus.SetActive(shopType == ShopType.Coin);

            // ShopType.Set has no case, so for Set every panel stays hidden.
            switch (shopType)
            {
                case ShopType.Coin:
                    shopCoin.SetActive(true);
                    break;
                case ShopType.Medal:
                    shopMedal.SetActive(true);
                    break;
                case ShopType.Bag:
                    shopBag.SetActive(true);
                    break;
            }
        }
    }
}
