/*
 * Forwards a card fly-out request to the ModalGachaAni on this object's grandparent, which must
 * sit exactly two levels up.
 */
using UnityEngine;
using Modal;

public class GachaToyBoxJump2 : MonoBehaviour {

    public void ParentCardFlyOut()
    {
        GameObject parentObject = this.gameObject.transform.parent.gameObject;
        GameObject grandParentObject = parentObject.transform.parent.gameObject;
        ModalGachaAni Ani = grandParentObject.GetComponent<ModalGachaAni>();
        Ani.CardFlyOut();
    }
}
