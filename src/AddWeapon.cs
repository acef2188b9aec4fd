/*
 * Offers the player a choice of new weapons after a boss stage and saves the pick. Awake derives
 * the stage number from the scene's position in SceneNames.bossStages. OnEnable fills one button
 * per offer, so Star collected stars give Star + 1 offers. Clicking a button runs Add, which moves
 * the weapon into the equipped list, adds special ammo and writes the save using that stage
 * number.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AddWeapon : MonoBehaviour {
    public GameObject nextStagePanel;
    public int clearLevel;
    public Button[] AddButtons;
    void Awake() {
        for (int i = 0; i < SceneNames.bossStages.Length; i++) {
            if (SceneManager.GetActiveScene().name == SceneNames.bossStages[i]) {
                // The index is zero-based, so the first boss scene gives clearLevel 1; if no scene
                // name matches, the inspector value stays.
                clearLevel = i + 1;
            }
        }
    }
    void OnEnable() {
        // Offers are drawn from a copy; only the chosen weapon leaves allWeapons (in Add).
        List<GameObject> tempWeapon = new List<GameObject>(ChangeWeapon.Instance.allWeapons);
        for (int i = 0; i <= StaticData.Instance.Star; i++) {
            if (tempWeapon.Count == 0) {
                break;
            }
            int index = Random.Range(0, tempWeapon.Count);
            GameObject weapon = tempWeapon[index];
            AddButtons[i].gameObject.SetActive(true);
            Image[] childImages = AddButtons[i].GetComponentsInChildren<Image>();
            childImages[1].sprite = weapon.GetComponent<SpriteRenderer>().sprite;
            AddButtons[i].onClick.AddListener(() => Add(weapon));
            tempWeapon.Remove(weapon);
        }

        StaticData.Instance.Star = 0;
    }
    void Add(GameObject we) {
        ChangeWeapon.Instance.weapons.Add(we);
        ChangeWeapon.Instance.allWeapons.Remove(we);

        we.GetComponent<Weapon>().Init();

        ChangeWeapon.Instance.specialWeapon.GetComponent<Weapon>().currentBullet += 20;

        StaticData.Instance.SetData();

        SaveSystem.WriteData(SaveSystem.currentSaveSlot, clearLevel);

        nextStagePanel.SetActive(true);
    }
}
