/*
 * Coin tab of the shop. It builds its buttons from the "payment_coin" master data sorted by
 * "sort", and it checks purchase maintenance before any purchase goes ahead. Start hides the
 * maintenance overlay, shows it again if GameData reports purchase maintenance, and fills the
 * buttons. A button press does not open the next modal at once. It requests a fresh maintenance
 * status and starts a coroutine that waits for the reply. The coroutine then refreshes the overlay
 * and either publishes an error with the maintenance message or opens age verification.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Kuchen;
using UnityEngine;
using UnityEngine.UI;

namespace Modal
{
    public class ModalItemShopCoin : ModalItemShopBase
    {
        public GameObject mainteObj;
        public Text       textMainte;
        protected override ModalItemShop.ShopType selectedShopType { get { return ModalItemShop.ShopType.Coin; } }

        private bool isCoinAddition;

        private void Start()
        {
            mainteObj.SetActive(false);
            MainteStatus();
            CoinAddition();
            SetButton();
        }

        /// <summary>
        /// Checks the flag every 0.5 seconds until the base class's subscription sets it, then runs
        /// postEnd once.
        /// </summary>
        private IEnumerator CheckMainteStatus(System.Action postEnd)
        {
            while (!isCheckMainteStatus)
            {
                yield return new WaitForSeconds(0.5f);
            }

            // Refreshes the overlay using the status that just arrived.
            MainteStatus();

            postEnd?.Invoke();
            yield break;
        }

        private void MainteStatus()
        {
            if (GameData.IsMaintenance(GameData.MaintePattern.Purchase))
            {
                mainteObj.SetActive(true);
                textMainte.text = GameData.MainteMessase(GameData.MaintePattern.Purchase);
            }
            else
            {
                mainteObj.SetActive(false);
            }
        }


        private void CoinAddition()
        {
        }

        private void SetButton()
        {
            var paymentCoins = GameData.masterData.GetList("payment_coin");
            // Sorted ascending by the integer "sort" field, so button index i shows the i-th entry
            // in that order.
            var sortedPaymentCoins = paymentCoins.OrderBy(d => d["sort"].ToInt()).ToList();

            for (int i = 0; i < buttons.Count; i++)
            {
                // Buttons beyond the data are hidden. For example, with 5 buttons and 3 entries,
                // buttons 3 and 4 are turned off.
                if (i >= sortedPaymentCoins.Count)
                {
                    buttons[i].gameObject.SetActive(false);
                    continue;
                }

                var    data      = (PaymentCoin) sortedPaymentCoins[i];
                Text   textPrice = buttons[i].transform.FindChild("ImageBuyPriceBackground/TextPrice").GetComponent<Text>();
                Text   textCount = buttons[i].transform.FindChild("TextBuyCount").GetComponent<Text>();

                textPrice.text = data.price;
                textCount.text = data.name;

                // The entry's id, not the button index, becomes the item number stored for the
                // confirm modal.
                AddButtonEvent(buttons[i], data.id);
            }
        }

        protected override void OpenNextModal()
        {
            // The flag must be cleared before the coroutine starts. Otherwise a true value left
            // over from an earlier reply would let it finish at once on stale status.
            MaintePurchase();
            StartCoroutine(CheckMainteStatus(NextModal));
        }

        private void NextModal()
        {
            // Decides from the status just received, not from the one shown at Start.
            if (GameData.IsMaintenance(GameData.MaintePattern.Purchase))
            {
                gameObject.Publish("Error.WithMessage", GameData.MainteMessase(GameData.MaintePattern.Purchase));
            }
            else
            {
                base.OpenNextModalAgeVerification();
            }
        }
    }
}
