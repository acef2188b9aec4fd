/*
 * A wall that breaks when InkHit arrives with attack true: its collider turns off and "Broken"
 * plays. DisappearThis hides it, and DieThis restores the collider, the "Idle" animation and the
 * active state.
 */
using UnityEngine;

public class BreakWall : ColorController
{
    private Animator thisAni;
    
    private void Start()
    {
        thisAni = GetComponent<Animator>();
    }
    public override void InkHit(int damage = 1, bool attack = false)
    {
        if (attack == true)
        {
            BoxCollider2D coll1 = GetComponent<BoxCollider2D>();
            coll1.enabled = false;
            thisAni.Play("Broken");
        }
    }

    public void DisappearThis()
    {
        if(transform.childCount > 0)
        {
            Transform trans = transform.GetChild(0);
            if(trans != null)
            {
                // Unparenting the first child keeps it active when this object is deactivated
                // below.
                trans.parent = null;
            }
        }

        gameObject.SetActive(false);
    }

    public override void DieThis()
    {
        if(thisAni != null)
        {
            thisAni.Play("Idle");
        }

        BoxCollider2D coll1 = GetComponent<BoxCollider2D>();
        coll1.enabled = true;

        gameObject.SetActive(true);
    }
}
