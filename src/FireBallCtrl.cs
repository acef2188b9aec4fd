/*
 * A pooled fireball that flies right at speed and hurts the player once on contact. When it
 * touches a Wall it hides for 1 s, then turns to -90° and comes back flying left. Once x passes
 * -15 it returns to the "FireBall" pool.
 */
using UnityEngine;
using System.Collections;

public class FireBallCtrl : EnemyObject 
{
    public float speed = 3f;
    private Vector3 dir;
    public int damage = 25;
    private bool isMove = true;
    public AudioSource audioSource;
    public AudioClip fireBallSound;

    public override void OnEnable ()
    {
        base.OnEnable();

        // Restores the rightward direction, rotation and visible sprite, since a ball back from
        // the pool may have been left hidden and heading left.
        dir = Vector3.right;
        transform.eulerAngles = new Vector3(0f, 0f, 90f);
        curHp = maxHp;
        isDie = false;
        isMove = true;
        GetComponent<SpriteRenderer>().enabled = true;
	}
	
	protected override void Update () 
    {
        // This check runs before the isMove test, so a stopped ball past -15 is still returned to
        // the pool.
        if (transform.position.x < -15f)
            Die();

        if (!isMove)
            return;
        
        // dir has unit length, so each frame moves exactly speed × deltaTime, which is 3 units per
        // second by default.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, transform.localPosition + dir, speed * Time.deltaTime);
	}
	
    private void OnTriggerEnter2D(Collider2D other)
    {
        // A ball hidden at the wall touches no one.
        if(other.CompareTag("Player") && isMove)
        {
            other.GetComponent<PlayerStatus>().Hit(damage, true);
			isMove = false;
            Die();
        }

        if(other.CompareTag("Wall"))
        {
            StartCoroutine(ReturnFireBall());
        }
    }

    private IEnumerator ReturnFireBall()
    {
        isMove = false;
        GetComponent<SpriteRenderer>().enabled = false;
        transform.eulerAngles = new Vector3(0f, 0f, -90f);
        dir = Vector3.left;
        yield return new WaitForSeconds(1f);
        audioSource.PlayOneShot(fireBallSound);
        GetComponent<SpriteRenderer>().enabled = true;
        isMove = true;
    }

    public override void Die()
    {
		ObjectPool.Instance.PushToPool("FireBall", this.gameObject);
    }
}
