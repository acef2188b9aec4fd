/*
 * Runs the flying boss's phase 5 and its switch into phase 6 and back. PhaseSetting starts a timer
 * that Update advances while the boss lives; when the timer reaches goPhase6_Timer, the patterns
 * stop and Phase6_Start plays. Phase6_FIFO and Phase5_FIFO slide the phase_FIFO image across the
 * screen, swap the arena, colliders and spawners midway, and restore the image position at the
 * end. The remaining small methods play sounds, animations, patterns, camera shake, HP bar moves
 * and the clear sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlyVersionCtrl : MonoBehaviour
{
    public Stage3_Boss stage3_Boss;

    [Header("Phase5 Script or Object")]
    public GameObject eyeAttackCtrl;
    public FireBall_v2 fireBall_V2;
    public BigFire bigFire;
    public LegAttack_v3 legAttack_V3;

    [Header("Phase6 Require")]
    public Leg_v4_Spawn leg_V4_Spawn;
    public BurnCoalSpawn burnCoalSpawn;
    public Sample camSample;

    public AudioSource audioSource;
    public AudioClip roarSound, steamSound, boomSound, boom2Sound, flySound, fireBallSound;

    [Header("ETC")]
    public CameraShake cameraShake;
    public Animator anim;
    public Animator[] bottomSteamAnim;
    public GameObject hpBar;
    public Image phase_FIFO;
    public GameObject backGround;
    public Collider2D[] blockCol;
    public GameObject clearImage;
    public Animator objAnim;
    public GameObject obj;
    public GameObject dummRoom;
    public GameObject clearItem;
    public Text cleartext;

    /// <summary>
    /// PhaseSetting sets onPlay, and the phase 6 switch clears it; timer counts seconds only while
    /// onPlay is set.
    /// </summary>
    bool onPlay;
    float timer;

    public float goPhase6_Timer = 35f;
    public float amount = 1.2f;
    public float shakeTimer = 1f;

    

    private void Update()
    {
        if(!onPlay || stage3_Boss.isDie)
        {
            return;
        }

        timer += Time.deltaTime;

        // Clearing onPlay and the timer makes the switch fire once per PhaseSetting call; with the
        // default 35, it fires 35 s after that call.
        if(timer >= goPhase6_Timer)
        {
            onPlay = false;
            timer = 0f;
            StopPattern();
            anim.Play("Phase6_Start");
        }
    }

    private void Phase6_BurnCoal()
    {
        StartCoroutine(Phase6_FIFO());        
    }

    IEnumerator Phase6_FIFO()
    {
        var originPos = phase_FIFO.rectTransform.anchoredPosition;

        // The image slides left at 2500 units per second. Starting at x 3000, it reaches 0 after
        // about 1.2 s, which is when the arena swap below happens.
        while(phase_FIFO.rectTransform.anchoredPosition.x > 0f)
        {
            phase_FIFO.rectTransform.anchoredPosition += Vector2.left * Time.deltaTime * 2500f;
            yield return null;
        }

        for (int i = 0; i < blockCol.Length; i++)
            blockCol[i].enabled = false;

        dummRoom.SetActive(true);
        backGround.SetActive(false);
        camSample.enabled = true;
        leg_V4_Spawn.enabled = true;
        burnCoalSpawn.enabled = true;

        // Overshoot from the per-frame step does no harm, because the original position is
        // restored afterwards for the next slide.
        while (phase_FIFO.rectTransform.anchoredPosition.x > -3000f)
        {
            phase_FIFO.rectTransform.anchoredPosition += Vector2.left * Time.deltaTime * 2500f;
            yield return null;
        }

        phase_FIFO.rectTransform.anchoredPosition = originPos;
    }

    public void Phase5_Hide()
    {
        StartCoroutine(Phase5_FIFO());
    }

    public IEnumerator Phase5_FIFO()
    {
        yield return new WaitForSeconds(0.5f); // 바로 올라가는 것 처럼 보여서 추가
        
        var originPos = phase_FIFO.rectTransform.anchoredPosition;

        // Phase 5 swaps the arena earlier, at x 300, and ends the slide at -2000 instead of -3000.
        while (phase_FIFO.rectTransform.anchoredPosition.x > 300f)
        {
            phase_FIFO.rectTransform.anchoredPosition += Vector2.left * Time.deltaTime * 2500f;
            yield return null;
        }

        for (int i = 0; i < blockCol.Length; i++)
            blockCol[i].enabled = true;

        dummRoom.SetActive(false);
        backGround.SetActive(true);
        // The spawners stop their running patterns before they are disabled.
        leg_V4_Spawn.StopPattern();
        burnCoalSpawn.StopPattern();
        leg_V4_Spawn.enabled = false;
        burnCoalSpawn.enabled = false;
        camSample.enabled = false;

        while (phase_FIFO.rectTransform.anchoredPosition.x > -2000f)
        {
            phase_FIFO.rectTransform.anchoredPosition += Vector2.left * Time.deltaTime * 2500f;
            yield return null;
        }

        phase_FIFO.rectTransform.anchoredPosition = originPos;

        // The phase 5 start replays only after the slide finishes and the image is reset.
        anim.Play("Start_Phase5");
    }

    public void StopPattern()
    {
        // onRage is set first; HitBox and WingAttack read it to suppress touch damage and new wing
        // swings while the patterns are stopped.
        stage3_Boss.onRage = true;

        fireBall_V2.StopPattern();
        bigFire.StopPattern();
        legAttack_V3.StopPattern();
        eyeAttackCtrl.GetComponent<EyeAttackCtrl>().StopPattern();
    }

    private void Steam_AnimSync()
    {
        for(int i = 0; i < bottomSteamAnim.Length; i++)
        {
            bottomSteamAnim[i].Play("Phase5_Steam");
        }
    }

    private void RoarSoundSync()
    {
        audioSource.PlayOneShot(roarSound);
    }

    private void BoomSoundSync()
    {
        audioSource.PlayOneShot(boomSound);
    }

    private void Boom2SoundSync()
    {
        audioSource.PlayOneShot(boom2Sound);
    }

    private void FireBallSoundSync()
    {
        audioSource.PlayOneShot(fireBallSound);
    }

    private void flySoundSync()
    {
        audioSource.PlayOneShot(flySound);
    }

    private void SteamSoundSync()
    {
        audioSource.PlayOneShot(steamSound);
    }

    private void FireBall_v2()
    {
        fireBall_V2.PlayPattern();
    }

    private void BigFire()
    {
        bigFire.PlayPattern();
    }

    private void EyeAttack()
    {
        eyeAttackCtrl.SetActive(true);
    }

    private void PhaseSetting()
    {
        onPlay = true;
        stage3_Boss.Stage3_Phase5_StartSetting();
    }

    /// <summary>
    /// Hands control back to the boss, then resets this animator to Idle.
    /// </summary>
    private void EndAnim()
    {
        stage3_Boss.Stage3_AnimEndPoint();
        anim.Play("Idle");
    }

    private void CameraShake()
    {
        StartCoroutine(cameraShake.Shake(amount, shakeTimer));
    }

    private void ShowHpBar()
    {
        hpBar.GetComponent<HpBarMoveCtrl>().ShowHpBar();
    }

    private void HideHpBar()
    {
        hpBar.GetComponent<HpBarMoveCtrl>().HideHpBar();
    }

    private void Clear_Image_Move()
    {
        StartCoroutine(Clear_Image());
    }

    IEnumerator Clear_Image()
    {
        var rect = clearImage.GetComponent<RectTransform>();

        // MoveTowards lands exactly on its target, and because the whole vector heads straight to
        // zero, x reaches 0 on the final step, so the exact comparison ends the loop.
        while(rect.anchoredPosition.x != 0f)
        {
            rect.anchoredPosition = Vector2.MoveTowards(rect.anchoredPosition, Vector2.zero, 5000f * Time.deltaTime);
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        cleartext.enabled = false;
        clearItem.SetActive(true);
    }

    private void End_ObjectAnimSync()
    {
        obj.SetActive(true);
        objAnim.Play("End_Object");
    }
}
