using UnityEngine;
using UnityEngine.SceneManagement;

public class GoBossStagePanel : MonoBehaviour
{
    public string bossSceneName;
    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {

	}

    public void GoToBossStage()
    {
        // Saves data before the load replaces this scene's objects.
        StaticData.Instance.SetData();
        SceneManager.LoadScene(bossSceneName);
    }
}
