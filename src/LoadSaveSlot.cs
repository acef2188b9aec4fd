/*
 * Builds one button per save slot under this object, labelled with the slot number, one-based
 * stage and lives. For example, slot 0 with stageClear 2 and life 3 shows "Save 0", then "Stage
 * Level : 3     Life : 3".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadSaveSlot : MonoBehaviour {

    public GameObject SloatButton;
    Transform thisTransform;

    private void Awake() {
        thisTransform = transform;
        for(int i = 0; i < SaveSystem.numOfData; i++) {
            GameObject g = Instantiate(SloatButton);
            g.transform.SetParent(thisTransform, false);
            Text t = g.GetComponentInChildren<Text>();
            SaveData_001 data = SaveSystem.saveData[i];
            t.text = string.Format("Save {2}\nStage Level : {0}     Life : {1}", data.stageClear + 1, data.life, i);
            SaveSlotButton b = g.GetComponent<SaveSlotButton>();
            b.saveSloat = i;
        }
    }
}
