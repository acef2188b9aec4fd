/*
 * Fires the stage-one boss's arm-swing projectile. SwingAttack picks one of five inspector-set
 * routes at random. SwingPlay, called from HandSwingCtrl, picks a route again, plays the swing
 * sound and launches a pooled SwingObject from this position with that direction and the speeds.
 * StopPattern and OffSwing both return the arm animator to Arm_Idle.
 */
using UnityEngine;

public class Swing : MonoBehaviour
{
    public Stage1_Boss stage1_Boss;

    public float spawnCycleTime;
    public bool canPlay;

    public bool stopPlay;

    public float speed;
    public float bounceSpeed;

    public Animator swingAnim;

    Coroutine curCor;
    public AudioSource audioSource;
    public AudioClip swingSound;

    [Header("Route 1")]
    [Range(-1, 1)]
    public float x_1;
    [Range(-1, 1)]
    public float y_1;
    [Header("Route 2")]
    [Range(-1, 1)]
    public float x_2;
    [Range(-1, 1)]
    public float y_2;
    [Header("Route 3")]
    [Range(-1, 1)]
    public float x_3;
    [Range(-1, 1)]
    public float y_3;
    [Header("Route 4")]
    [Range(-1, 1)]
    public float x_4;
    [Range(-1, 1)]
    public float y_4;
    [Header("Route 5")]
    [Range(-1, 1)]
    public float x_5;
    [Range(-1, 1)]
    public float y_5;

    public float timer;

    Vector3 direction;

    public void PlayPattern()
    {
        SwingAttack();
    }

    public void StopPattern()
    {
        swingAnim.Play("Arm_Idle");
    }

    void SwingAttack()
    {
        // With int bounds, Random.Range excludes the upper value, so it returns 1 to 5 and one of
        // the five cases always matches.
        switch (Random.Range(1, 6))
        {
            case 1:
                direction = new Vector2(x_1, y_1);
                break;
            case 2:
                direction = new Vector2(x_2, y_2);
                break;
            case 3:
                direction = new Vector2(x_3, y_3);
                break;
            case 4:
                direction = new Vector2(x_4, y_4);
                break;
            case 5:
                direction = new Vector2(x_5, y_5);
                break;
        }
    }

    public void SwingPlay()
    {
        PlayPattern();
        audioSource.PlayOneShot(swingSound);
        GameObject swingObject = ObjectPool.Instance.PopFromPool("SwingObject");
        // All settings and the position are applied before SetActive, because SwingCtrl.OnEnable
        // reads them to push the object and to record its despawn origin.
        swingObject.GetComponent<SwingCtrl>().speed = speed;
        swingObject.GetComponent<SwingCtrl>().bounceSpeed = bounceSpeed;
        swingObject.GetComponent<SwingCtrl>().direction = direction;
        swingObject.transform.position = transform.position;
        swingObject.SetActive(true);
    }

    public void OffSwing()
    {
        swingAnim.Play("Arm_Idle");
    }
}
