/*
 * Modal wrapper that stores its shopType under the "ModalItemShop" temp key, the key ModalItemShop
 * requests, and then instantiates itemShopBase under itself.
 */
using Kuchen;
using UnityEngine;

namespace Modal
{
    public class ModalItemShopParent : ModalBase
    {
        public ModalItemShop.ShopType shopType;

        [SerializeField]
        public GameObject itemShopBase;

        protected override void OnAwake()
        {
            gameObject.Publish("Topic.Temp.Set", "ModalItemShop", shopType);
            var itemShop = Instantiate(itemShopBase);
            // Passing false keeps the prefab's local layout instead of its world position.
            itemShop.transform.SetParent(gameObject.transform, false);
        }
    }
}
