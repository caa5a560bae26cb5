using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene by name; isLoading stays true until the scene has loaded.
/// </summary>
public static class SceneLoader
{
    public static bool isLoading { get; private set; }

    public static void LoadLevel(string sceneName)
    {
        if (!isLoading) {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        isLoading = true;
        SceneManager.LoadScene(sceneName);
    }

    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        isLoading = false;
    }
}
