/*
 * Spawns ammo pickups at the gen points from a pool holding three of each equipped weapon's
 * bulletItem, skipping weapon 0. Each point takes a random entry and removes it from the pool. Two
 * extra weapons give six entries, so at most six points are filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletItemGen : MonoBehaviour {
    public Transform[] genPoints;
    void Start() {
        List<GameObject> weapons = ChangeWeapon.Instance.weapons;
        List<GameObject> tempWeapon = new List<GameObject>();
        for (int i = 1; i < weapons.Count; i++) { //0번은 기본무기

            if (i >= weapons.Count) { //예외 처리
                break;
            }

            Weapon w = weapons[i].GetComponent<Weapon>();
            for (int j = 0; j < 3; j++) {
                tempWeapon.Add(w.bulletItem);
            }
        }
        foreach (Transform point in genPoints) {

            if (tempWeapon.Count == 0) {
                break;
            }

            int select = Random.Range(0, tempWeapon.Count);

            GameObject weapon = Instantiate(tempWeapon[select], point.position, Quaternion.identity);
            tempWeapon.Remove(tempWeapon[select]);

        }
    }
}
