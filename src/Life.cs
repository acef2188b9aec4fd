/*
 * On player contact, adds a life, refreshes the "X n" label and destroys itself, so revive never
 * restores it.
 */
using UnityEngine;

public class Life : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D other) {
        if(other.tag == "Player") {
            PlayerStatus status = other.GetComponent<PlayerStatus>();
            status.life++;
            status.lifeText.text = "X " + status.life.ToString();
            Destroy(gameObject);
        }
    }
}
