/*
 * Base class for shop tabs. It turns a button press into a purchase flow and tracks the purchase
 * maintenance status. Each wired button first passes the IsValidateButtonEvent hook. It then
 * stores the tab's ShopType and the item number under the "ModalItemBuyConfirm" temp key and calls
 * OpenNextModal, which opens age verification by default. MaintePurchase clears
 * isCheckMainteStatus and requests a fresh status. The subscription made in Awake stores the
 * returned message in GameData and sets the flag again, and subclasses poll that flag.
 */
using System.Collections.Generic;
using Kuchen;
using UnityEngine;
using UnityEngine.UI;

namespace Modal
{
    public abstract class ModalItemShopBase : MonoBehaviour
    {
        public List<Button> buttons;
        /// <summary>
        /// Becomes true once a maintenance status reply has been stored. MaintePurchase resets it
        /// to false.
        /// </summary>
        protected bool isCheckMainteStatus;

        private void Awake()
        {
            SetSubscribe();
        }

        private void SetSubscribe()
        {
            gameObject.Subscribe<string>("Shop.Api.Result.MaintenanceStatus", message =>
            {
                GameData.mainteMessagePurchase = message;
                isCheckMainteStatus            = true;
            });
        }

        protected abstract ModalItemShop.ShopType selectedShopType { get; }

        /// <summary>
        /// Subclasses return false to stop a press before any temp data is stored or any modal is
        /// opened.
        /// </summary>
        protected virtual bool IsValidateButtonEvent(int buttonNo)
        {
            return true;
        }

        protected void AddButtonEvent(Button button, int buttonNo)
        {
            button.onClick.AddListener(() =>
            {
                if (!IsValidateButtonEvent(buttonNo))
                {
                    return;
                }


                Dictionary<string, object> tempData;

                // The shop type is stored as its int value, for example Medal becomes 1, together
                // with the item number the button was wired with.
                tempData = new Dictionary<string, object>
                {
                    {"shopType", (int) selectedShopType},
                    {"shopItemNo", buttonNo}
                };

                gameObject.Publish("Topic.Temp.Set", "ModalItemBuyConfirm", tempData);


                // Runs after the temp data is set, so the next modal can read it.
                OpenNextModal();
            });
        }

        protected virtual void OpenNextModal()
        {
            OpenNextModalAgeVerification();
        }

        protected void OpenNextModalAgeVerification()
        {
            gameObject.Publish("Modal.Open", ButtonModalOpen.Modal.ModalItemAgeVerification.ToString());
        }

        protected void MaintePurchase()
        {
            // Cleared before the request goes out, so the flag only turns true again after a reply
            // to this request.
            isCheckMainteStatus = false;
            gameObject.Publish("Shop.Api.Request.MaintenanceStatus",
                    new Dictionary<string, object> {{"pattern", 1.ToString()}});
        }
    }
}
