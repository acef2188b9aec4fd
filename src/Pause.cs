/*
 * Pausing sets timeScale to 0. Unpausing, restarting and destroying this object all set it back to
 * 1, so a scene change never keeps the game frozen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour {

    public GameObject pausePanel;

    public void PauseButtonClick() {
        pausePanel.SetActive(true);
        Time.timeScale = 0f;
    }

    public void PauseCancel() {
        pausePanel.SetActive(false);
        Time.timeScale = 1f;
    }

    public void Restart() {
        Time.timeScale = 1f;
        SceneManager.LoadScene(PlayerStatus.instance.sceneNameAllDieLoading);
    }

    private void OnDestroy() {
        Time.timeScale = 1f;
    }
}
