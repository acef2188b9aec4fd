/*
 * Fades this panel's Image in after a boss stage, then loads the next normal stage. Awake finds
 * the active scene in bossStages and takes the following index, so boss stage i leads to
 * normalStages[i + 1]. Each frame alpha is timer / fadeTime; with fadeTime 3, alpha is 0.5 after
 * 1.5 seconds. If the scene is not a boss stage, the index stays 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NextStagePanel : MonoBehaviour {
    
    public float fadeTime = 3f;
    int currentStageLevel;
    float timer;
    Image image;
    public bool isNext;

    private void Awake() {
        image = GetComponent<Image>();
        for(int i = 0; i < SceneNames.bossStages.Length; i++) {
            Debug.Log(SceneManager.GetActiveScene().name + " " +  SceneNames.bossStages[i]);
            if(SceneManager.GetActiveScene().name == SceneNames.bossStages[i]) {
                currentStageLevel = i + 1;
                Debug.Log("currentStageLevel : " + currentStageLevel);
            }
        }
    }

    private void Update() {
        timer += Time.deltaTime;
        Color c = image.color;
        c.a = timer / fadeTime;
        image.color = c;
        if(timer > fadeTime) {
            SceneManager.LoadScene(SceneNames.normalStages[currentStageLevel]);
        }
    }
}
