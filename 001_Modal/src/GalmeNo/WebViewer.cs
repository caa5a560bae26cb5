using UnityEngine;

namespace GalmeNo {
    /// <summary>
    /// Shows a page of the game's server (a path under the API URL) in the device's browser.
    /// </summary>
    public class WebViewer : MonoBehaviour {
        public void OpenURL(string page) {
            Application.OpenURL(Config.Get("Url", "Api") + page);
        }
    }
}
