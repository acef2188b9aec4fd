/*
 * An enemy whose defeat starts the stage 4 boss intro. At zero HP, Die shakes the camera, disables
 * the collider and runs StartScene. StartScene plays a boom and three animations, stuns the player
 * and walks them at 4 units per second to playerPos, then turns them to y 0. It then plays an
 * alarm and the wing animation, pushes the player left for a second, and shows the HP bar. Last,
 * it frees the player, hides this sprite and activates the real boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stage4_Scene : EnemyObject
{
    public float amount = 0.8f;
    public float timer = 1f;   
    
    public Animator incubatorAnim;
    public Animator inkAnim;
    public Animator bossAnim;
    public Animator wingAnim;
    public GameObject dummyBoss;
    public GameObject boss;
    private Collider2D col;

    public CameraShake camShake;

    public HpBarMoveCtrl hpBarMoveCtrl;
    private GameObject player;
    public Transform playerPos;
    public GameObject wing;
    private SpriteRenderer ren;

    public AudioSource audioSource;
    public AudioClip boomSound;
    public AudioClip alarmSound;

    protected override void Awake()
    {
        // Awake resets HP to max and clears isDie without calling the base Awake.
        curHp = maxHp;
        isDie = false;
    }

    protected override void Start()
    {
        // The HP bar stays hidden until BossAnimSync shows it.
        hpBarMoveCtrl.OffHpBar();
        player = GameObject.FindWithTag("Player");
        col = GetComponent<Collider2D>();
        ren = GetComponent<SpriteRenderer>();
    }

    public override void Take_Damage(int damage)
    {
        if (isDie) return;
        base.Take_Damage(damage);

        curHp -= damage;
        if (curHp <= 0)
        {
            isDie = true;
            Die();
        }
    }

    IEnumerator StartScene()
    {
        audioSource.PlayOneShot(boomSound);

        incubatorAnim.Play("CrushIncubator");
        inkAnim.Play("InkBomb");
        bossAnim.Play("ThrowBoss");
        yield return new WaitForSeconds(1f);

        //Player 위치 이동

        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 1f);
        // sturn holds the player still through the walk and push, until it is cleared near the
        // end.
        player.GetComponent<PlayerMove>().sturn = true;
        yield return new WaitForSeconds(0.1f);

        Vector3 dir = player.transform.position.x - playerPos.position.x > 0 ? Vector3.left : Vector3.right;

        // A player right of the target turns to a non-zero y facing and walks left until their x
        // drops below playerPos; the last frame can overshoot by one step.
        if (player.transform.position.x > playerPos.position.x)
        {
            if (player.transform.eulerAngles.y == 0)
            {
                player.transform.Rotate(0, 180, 0);
            }

            while (player.transform.position.x >= playerPos.position.x)
            {
                player.transform.position += Vector3.left * 4 * Time.deltaTime;
                yield return null;
            }
        }

        else
        {
            if (player.transform.eulerAngles.y != 0)
            {
                player.transform.Rotate(0, -180, 0);
            }

            while (player.transform.position.x <= playerPos.position.x)
            {
                player.transform.position += Vector3.right * 4 * Time.deltaTime;
                yield return null;
            }
        }




        // y 0 is the facing used for walking right, so the player ends facing that way.
        if (player.transform.eulerAngles.y != 0)
        {
            player.transform.Rotate(0, 180, 0);
        }
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 0);

        yield return new WaitForSeconds(1f);

        audioSource.PlayOneShot(alarmSound);

        wing.SetActive(true);
        wingAnim.Play("RageWing");
        yield return new WaitForSeconds(1f);

        float elapsedTimer = 0;
        // At 2 units per second for about 1 s, the player slides about 2 units left.
        while (elapsedTimer <= 1f)
        {
            player.transform.position += Vector3.left * 2f * Time.deltaTime;
            yield return null;
            elapsedTimer += Time.deltaTime;
        }

        wing.SetActive(false);

        BossAnimSync();

        yield return new WaitForSeconds(1.8f);

        player.GetComponent<PlayerMove>().sturn = false;
        yield return new WaitForSeconds(1f);

        ren.enabled = false;
        boss.SetActive(true);
    }

    void CamShake()
    {
        // amount (0.8) and timer (1) are passed to CameraShake.Shake as they stand.
        StartCoroutine(camShake.Shake(amount, timer));
    }

    void BossAnimSync()
    {
        hpBarMoveCtrl.ShowHpBar();
    }

    public override void Die()
    {
        CamShake();
        // The collider is turned off so no further hits land during the cutscene.
        col.enabled = false;
        StartCoroutine(StartScene());
    }
}
