/*
 * A wall trigger that damages the player every 0.1 seconds of contact, only while inkWall is set.
 * Instance returns the last one that woke.
 */
using UnityEngine;

public class SwingWallCtrl : MonoBehaviour
{
    public int damage = 2;

    Transform tr;
    public bool isRight;
    public bool isTop;
    public bool onTop;
    public bool inkWall;

    static SwingWallCtrl instance;

    public static SwingWallCtrl Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Not reset when the player leaves, so partial time carries over to the next contact.
    /// </summary>
    float timer;

    private void OnTriggerStay2D(Collider2D other)
    {
        if (!inkWall)
        {
            return;
        }

        if (other.CompareTag("Player"))
        {
            timer += Time.deltaTime;

            if (timer >= 0.1f)
            {
                timer = 0;
                other.GetComponent<PlayerStatus>().Hit(damage, false);
            }
        }
    }
}
