/*
 * Swaps two images once per second while the object is active. Refresh resets the phase, hides
 * both images and restarts the ChangeImage coroutine. OnEnable calls Refresh and OnDisable stops
 * the coroutine, so the loop only runs while enabled.
 */
using System.Collections;
using UnityEngine;

public class ShopStoreTransactionBack : MonoBehaviour
{
    public GameObject image1;
    public GameObject image2;
    private bool isChangeFlag = true;

    // Use this for initialization
    void Start()
    {
        Refresh();
    }

    private void Refresh()
    {
        // After a reset, image1 is always the one shown first.
        isChangeFlag = true;
        image1.SetActive(false);
        image2.SetActive(false);
        // Stopping by name before starting keeps a single loop running, even though OnEnable and
        // Start both call Refresh on first activation.
        StopCoroutine("ChangeImage");
        StartCoroutine("ChangeImage");
    }

    IEnumerator ChangeImage()
    {
        while (true)
        {
            image1.SetActive(isChangeFlag);
            image2.SetActive(!isChangeFlag);
            yield return new WaitForSeconds(1f);
            // The flag is flipped after the wait, so each image stays visible for a full second.
            isChangeFlag = !isChangeFlag;
        }
    }

    private void OnEnable()
    {
        Refresh();
    }

    private void OnDisable()
    {
        StopCoroutine("ChangeImage");
    }
}
