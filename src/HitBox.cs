/*
 * Boss hitbox that forwards damage and deals touchDamage to the player on contact, unless it is
 * dead or white or the boss is raging.
 */
using UnityEngine;

public class HitBox : EnemyObject
{
    public EnemyObject obj;
    private Stage3_Boss stage3_Boss;
    public bool canHit;
    public int touchDamage = 10;

    protected override void Start()
    {
        if (canHit)
        {
            // GetComponentInParent also checks this object, so canHit replaces obj with the
            // nearest Stage3_Boss; stage3_Boss is cached only when obj is one.
            obj = GetComponentInParent<Stage3_Boss>();
        }
        if (obj == null)
        {
            return;
        }
        if(obj.GetComponent<Stage3_Boss>() == null)
        {
            return;
        }
        stage3_Boss = obj.GetComponent<Stage3_Boss>();
    }

    public override void Take_Damage(int damage)
    {
        if (!canHit)
        {
            return;
        }

        obj.Take_Damage(damage);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {        
        if (other.CompareTag("Player") && !isDie && !isWhite)
        {
            if(stage3_Boss != null)
            {
                if (stage3_Boss.onRage) { return; }
            }

            other.GetComponent<PlayerStatus>().Hit(touchDamage, true);
        }
    }
}
