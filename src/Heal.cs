/*
 * On player contact, heals by heal, records itself in resItem and deactivates so revive can
 * restore it.
 */
using UnityEngine;

public class Heal : MonoBehaviour {

    public int heal = 30;

    private void OnTriggerEnter2D(Collider2D other) {
        if(other.tag == "Player") {
            other.GetComponent<PlayerStatus>().Heal(heal);
            other.GetComponent<PlayerStatus>().resItem.Add(gameObject);
            gameObject.SetActive(false);
        }
    }
}
