/*
 * Loads the save slot whose index LoadSaveSlot assigned to this button.
 */
using UnityEngine;

public class SaveSlotButton : MonoBehaviour {

    public int saveSloat;

    public void Load() {
        SaveSystem.Load(saveSloat);
    }
}
