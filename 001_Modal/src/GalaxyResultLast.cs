/*
 * Binds the child named Close so that clicking it invokes closeFunc.
 */
using UnityEngine;

public class GalaxyResultLast : MonoBehaviour
{
    public System.Action closeFunc;

    void Start()
	{
        GameObject modalCloseObject = transform.FindChild("Close").gameObject;
        UIEventListener.Get(modalCloseObject).onClick = ModalClose;
	}

    public void ModalClose(GameObject go)
    {
        // closeFunc must be assigned before the click because it is called without a null check.
        closeFunc();
    }
}
