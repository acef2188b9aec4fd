/*
 * Fades a wall to alpha a while a "Player" is inside its trigger, and restores full alpha when it
 * leaves. The RGB captured in Start is kept.
 */
using UnityEngine;

public class HidenWall : MonoBehaviour
{
    private SpriteRenderer thisRender;
    private Color ahpa;
    public float a;
    private void Start()
    {
        thisRender = GetComponent<SpriteRenderer>();
        ahpa = thisRender.color;
    }

    private void Update()
    {
        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            ahpa.a = a;
            thisRender.color = ahpa;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            ahpa.a = 1;
            thisRender.color = ahpa;
        }
    }
}
