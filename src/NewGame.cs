/*
 * Plays the opening, adds a new save, makes the last slot current and loads its stage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NewGame : MonoBehaviour {
    public void GameStart() {
        VideoPlay.PlayingOpning();
        SaveSystem.NewSave();
        SaveSystem.currentSaveSlot = SaveSystem.numOfData - 1;
        SceneManager.LoadScene(SceneNames.normalStages[SaveSystem.saveData[SaveSystem.currentSaveSlot].stageClear]);
    }
}
