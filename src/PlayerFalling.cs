/*
 * Kills the player entering this trigger, but only while the assigned boss is not dead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerFalling : MonoBehaviour
{
    public EnemyObject boss;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player") && !boss.isDie)
        {
            other.GetComponent<PlayerStatus>().Die();
        }
    }
}
