/// <summary>
/// The game's scene switching, through Unity's scene manager.
/// </summary>
public class SceneManager
{
    public int SceneTag;

    public void LoadSceneAsync(string sceneName)
    {
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
    }
}
