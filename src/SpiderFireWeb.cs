/*
 * Firing range for a small spider: while the player stays in this trigger and no cooldown runs, it
 * plays the parent's "Attack" animation, fires one pooled web at the player, then plays "Move"
 * again. Update counts coolTime from the moment of firing before allowing the next shot.
 * isWallSpider picks the mode: a wall spider pauses its WallSpiderCtrl and turns in z to aim,
 * while a floor spider stops its FloorSpiderCtrl, faces the player's side and aims only the web.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderFireWeb : MonoBehaviour
{
	public bool isWallSpider;

    public Transform webFireTr1;
	public Transform webFireTr2;
    public GameObject spider;

	public float speed;
	public float shootSpeed;
	public float growTime;

    public float coolTime = 6.0f;
	public float moveTerm = 1.0f;
    float timer;

    bool onCoolTime = false;

    Animator anim;

    public AudioSource audioSource;
    public AudioClip shootSound;

    bool canShoot = true;

    private void OnEnable()
    {
        // Resetting here lets a reactivated spider shoot at once.
        anim = GetComponentInParent<Animator>();
        timer = 0;
        onCoolTime = false;
        canShoot = true;
    }
    private void Update()
    {
        if (onCoolTime == false)
            return;
        timer += Time.deltaTime;
        // The timer starts at the shot itself, so with coolTime 6 the next shot can come 6 s after
        // the last one began, aiming delay included.
        if(timer >= coolTime)
        {
            canShoot = true;
            onCoolTime = false;
            timer = 0;
        }
    }
    private void OnTriggerStay2D(Collider2D other)
	{
		if (other.CompareTag("Player") && canShoot == true)
		{
            // Cleared before the coroutine starts, so staying in the trigger on later frames does
            // not fire again during this shot.
            canShoot = false;
            onCoolTime = true;
			anim.Play("Attack");
			StartCoroutine(MakeWeb(other.transform));
		}

	}
	IEnumerator MakeWeb(Transform playerTr)
	{
        if(isWallSpider == true)
        {
            GetComponentInParent<WallSpiderCtrl>().isTime = false;

            Vector3 vec = (playerTr.position - spider.transform.position);
            // Aims the spider's -up, the way SmallWebCtrl flies, at the player: a player straight
            // below gives Atan2(0, -1) = 180 and angle 0, and one straight to the right gives 90
            // and angle 90.
            float angle = -Mathf.Atan2(vec.x, vec.y) * Mathf.Rad2Deg + 180;
            spider.transform.eulerAngles = new Vector3(0, 0, angle);
            // The aim uses the player's position at trigger time; the web leaves half a second
            // later.
            yield return new WaitForSeconds(0.5f);

            audioSource.PlayOneShot(shootSound);

            GameObject web = Singleton<ObjectPool>.Instance.PopFromPool("SmallSpiderWeb");

            web.transform.localScale = new Vector3(web.transform.localScale.x, 0, 1);
            web.GetComponent<SmallWebCtrl>().speed = speed;
            web.GetComponent<SmallWebCtrl>().growTime = growTime;
            web.GetComponent<SmallWebCtrl>().shootSpeed = shootSpeed;
            web.transform.position = webFireTr1.position;
            web.transform.eulerAngles = spider.transform.eulerAngles;
            web.SetActive(true);

            yield return new WaitForSeconds(moveTerm);

            // isTime and SelectDir come back only after moveTerm, keeping the wall spider still
            // while its web leaves.
            GetComponentInParent<WallSpiderCtrl>().isTime = true;
            GetComponentInParent<WallSpiderCtrl>().SelectDir();

        }

        else
		{
			GetComponentInParent<FloorSpiderCtrl>().isMove = false;

			Vector3 vec = (playerTr.position - spider.transform.position);
			float angle = -Mathf.Atan2(vec.x, vec.y) * Mathf.Rad2Deg + 180;
            // Facing is 180 when the player is to the right, else 0; facing 0 fires from
            // webFireTr1 and 180 from webFireTr2.
            float dir = playerTr.position.x > spider.transform.position.x ? 180 : 0;
            var webDir = dir == 0 ? webFireTr1 : webFireTr2;

            // The original facing is saved so the spider resumes its walk facing the same way.
            float originDir = spider.transform.eulerAngles.y;
            yield return new WaitForSeconds(0.3f);

            spider.transform.eulerAngles = new Vector3(0, dir, 0);

            audioSource.PlayOneShot(shootSound);

            GameObject web = Singleton<ObjectPool>.Instance.PopFromPool("SmallSpiderWeb");

            web.transform.localScale = new Vector3(web.transform.localScale.x, 0, 1);

            web.GetComponent<SmallWebCtrl>().speed = speed;
            web.GetComponent<SmallWebCtrl>().growTime = growTime;
            web.GetComponent<SmallWebCtrl>().shootSpeed = shootSpeed;
            web.transform.position = webDir.position;
            // Only the web is tilted toward the player; the body just turns left or right on y.
            web.transform.eulerAngles = new Vector3(0, 0, angle);

            web.SetActive(true);

            yield return new WaitForSeconds(1f);

            spider.transform.eulerAngles = new Vector3(0, originDir, 0);
            GetComponentInParent<FloorSpiderCtrl>().isMove = true;
        }
        anim.Play("Move");
    }
}
