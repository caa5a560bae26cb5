/*
 * Manages the banner and interstitial ads through one AdfurikunUtility component found in the
 * scene and cached in a static field. Show and Hide act on banners only while the banner flag in
 * GameData.adData is set. ShowInters either starts an interstitial on a new per-ad object that
 * carries this same component, or, when ads are off or no utility is found, goes straight to the
 * Menu scene. Every interstitial path ends by clearing the cache, destroying the per-ad object and
 * loading Menu.
 */
using UnityEngine;
using System.Collections;

public class Adfurikun : MonoBehaviour {
    // ==================================================
    // Variable

    // Staticが使えなかったので使えるようにXD
    private static AdfurikunUtility utility__ = null;
    /// <summary>
    /// Only set on per-ad instances made by ShowInters; it is passed on to showIntersAd.
    /// </summary>
    int intersNo__ = 0;

    // ==================================================
    // Public

    public static void Show(int index = 0) {
        if (!GameData.adData.resalt_banner) return;

        utility__ = utility__ ?? GetUtility();
        if (utility__) utility__.showCustomSizeAd(index);
    }

    public static void Hide(int index = 0) {
        if (!GameData.adData.resalt_banner) return;

        utility__ = utility__ ?? GetUtility();
        if (utility__) utility__.hideCustomSizeAd(index);
    }

    public static void ShowInters(int intersNo = 0) {
        if (GameData.adData.result_inters) {
            utility__ = utility__ ?? GetUtility();
            if (utility__) {
                // The per-ad object gets its own Adfurikun component, so its instance methods and
                // coroutine run on that object and not on any scene-placed copy.
                var obj = new GameObject("AdfurikunInterstitial__");
                obj.transform.parent = RefCache.Get<GameObject>("UI Root").transform;

                var adfurikun = obj.AddComponent<Adfurikun>();
                adfurikun.intersNo__ = intersNo;
                adfurikun.StartShowIntersAd();
                return;
            }
        }

        // Reached when interstitials are off or no utility exists, so the player still moves on to
        // Menu without an ad.
        Clear();

        SceneLoader.LoadLevel("Menu");
    }

    public static void Clear() {
        utility__ = null;
    }

    /// <summary>
    /// The index argument is not used; the stored intersNo__ decides nothing here.
    /// </summary>
    void AdfurikunIntersAdClose(int index) {
        Clear();
        Destroy(gameObject);
        SceneLoader.LoadLevel("Menu");
    }

    // インタースティシャルが失敗したら(インターネット未接続段ど)
    void AdfurikunIntersAdNotDisplayed(int index) {
        Clear();
        Destroy(gameObject);
        SceneLoader.LoadLevel("Menu");
    }

    void OnClickButton1() {
        utility__.cancelIntersAd();
        AdfurikunIntersAdClose(intersNo__);
    }

    void StartShowIntersAd() {
        var runResultIntersBG = RefCache.Get<GameObject>("runResultIntersBG");
        runResultIntersBG.SetActive(true);
        StartCoroutine("ShowIntersAd");
    }

    IEnumerator ShowIntersAd() {
        // Waits one frame, so the ad is requested on the frame after the background was activated.
        yield return null;
        if (utility__) {
            utility__.showIntersAd(gameObject, intersNo__);
        }
    }

    private static AdfurikunUtility GetUtility() {
        var go = GameObject.Find("GameData/AdfurikunUtility");
        if (go) return go.GetComponent<AdfurikunUtility>();
        return null;
    }
}
