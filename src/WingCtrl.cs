/*
 * Handles the wing's hit and knockback, plus its sound, shake and rage-end cues. Damage and
 * knockback apply only while this isSwing is toggled on. After a knockback, or after coolTime in
 * OffSwing, WingAttack.isSwing and the boss's default pattern flag are cleared, so WingAttack can
 * swing again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WingCtrl : MonoBehaviour
{
    public Transform bossTr;
    public bool isSwing;
    private Stage3_Boss stage3_Boss;

    public int count;
    public int knockBackDamage = 50;
    public float coolTime = 3f;

    /// <summary>
    /// The default knockback lasts 0.5 s; at knockBackSpeed 5, the player moves about 2.5 units.
    /// </summary>
    float knockBackTime = 0.5f;
    public float knockBackSpeed = 5f;
    public float shakeAmount = 0.2f;
    public float shakeTimer = 0.7f;
    public Animator objAnim;

    public AudioSource audioSource;
    public AudioClip upWingSound, downWingSound, roarSound, trainBreakSound;

    private void Start()
    {
        stage3_Boss = GetComponentInParent<Stage3_Boss>();
    }

    private void TrainBreakSound()
    {
        audioSource.PlayOneShot(trainBreakSound);
    }

    private void RoarSoundSync()
    {
        audioSource.PlayOneShot(roarSound);
    }

    private void UpWingSoundSync()
    {
        audioSource.PlayOneShot(upWingSound);
    }

    private void DownWingSoundSync()
    {
        audioSource.PlayOneShot(downWingSound);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player") && isSwing)
        {
            other.GetComponent<PlayerStatus>().Hit(knockBackDamage, false);
            StartCoroutine(Player_KnockBack(other.gameObject));
        }
    }

    /// <summary>
    /// Flips damage on or off, so calls must come in pairs or the state ends up inverted.
    /// </summary>
    private void OnOffSwing()
    {
        isSwing = !isSwing;
    }

    IEnumerator OffSwing()
    {
        yield return new WaitForSeconds(coolTime);
        // Clears the WingAttack flag, not this object's isSwing, which only gates damage.
        GetComponentInParent<WingAttack>().isSwing = false;
        stage3_Boss.onDeafultPattern = false;
    }

    IEnumerator Player_KnockBack(GameObject other)
    {
        float elapsedTimer = 0;

        // A boss y angle of exactly 0 pushes left; any other y pushes right.
        var dir = bossTr.eulerAngles.y == 0 ? Vector3.left : Vector3.right;

        while(elapsedTimer < knockBackTime)
        {
            other.transform.position = Vector2.MoveTowards(other.transform.position, other.transform.position + dir, Time.deltaTime * knockBackSpeed);
            yield return null;
            // Time is added after the yield, so the first frame moves the player before any time
            // is counted.
            elapsedTimer += Time.deltaTime;
        }
        GetComponentInParent<WingAttack>().isSwing = false;
        stage3_Boss.onDeafultPattern = false;
    }

    private void CamShake()
    {
        StartCoroutine(stage3_Boss.cameraShake.Shake(shakeAmount, shakeTimer));
    }

    private void TrainShake()
    {
        stage3_Boss.trainShake.PlayPattern();
    }

    private void EndRageSwing()
    {
        StartCoroutine(EndRageSwingTerm());
    }

    IEnumerator EndRageSwingTerm()
    {
        // One-second pause before the boss animator moves to RageMove3.
        yield return new WaitForSeconds(1f);
        stage3_Boss.boss_Anim.Play("RageMove3");
    }

    private void EndRageSwing_ObjAnim()
    {
        objAnim.Play("Phase3_EndScene");
    }
}
