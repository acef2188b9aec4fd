/*
 * Explosion left by a big fireball: when the Player enters its trigger it plays the boom sound and
 * deals damage through PlayerStatus.Hit, and DesSync returns it to the ShockWave pool.
 */
using UnityEngine;

/******************************************************
 * 
 * 충격파 사운드 + 피해증가
 * 
 * *****************************************************/
public class ShockWaveCtrl : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip boomSound;

    public int damage = 50;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            audioSource.PlayOneShot(boomSound);
            other.GetComponent<PlayerStatus>().Hit(damage, true);
        }
    }

    void DesSync()
    {
        Singleton<ObjectPool>.Instance.PushToPool("ShockWave", this.gameObject);
    }
   
}
