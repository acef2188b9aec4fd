/*
 * Loads save slots and options on wake; Clear wipes the stored save data.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadFile : MonoBehaviour {

    public Text logText;

    private void Awake() {
        SaveSystem.LoadData();
        OptionData.Load(logText);
    }

    public void Clear() {
        SaveSystem.DataClear();
    }
}
