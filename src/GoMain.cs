using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Clears the collected star count, then loads the scene named Main.
/// </summary>
public class GoMain : MonoBehaviour
{
    public void GoMainScene()
    {
        StaticData.Instance.Star = 0;
        SceneManager.LoadScene("Main");
    }
}
