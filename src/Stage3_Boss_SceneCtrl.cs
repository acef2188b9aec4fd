/*
 * Plays the stage 3 boss cutscenes plus the small sound and animation hooks around them.
 * Phase1_StartScene and Phase3_Start are called from the boss. Each takes the player's controls,
 * sets PlayerStatus.clear, walks the player in timed steps and reveals the boss. Phase1_EndScene
 * and Phase3_CoalSpawnEnd serve the boss's rage transitions. Phase1_NextMapWallOpen and
 * Phase3_EndScene_End open the way out by turning a wall collider into a trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stage3_Boss_SceneCtrl : MonoBehaviour
{
    private Stage3_Boss stage3_Boss;
    public GameObject hpBar;
    public GameObject arrow;
    public Animator smallSteamAnim;
    public Animator bigSteamAnim;

    [Header("       Phase -1-")]
    [Header("EndScene")]
    public Collider2D nextMapWall;
    public Animator[] bottomSteamAnim;
    public Animator wingAnim;



    [Header("       Phase -3-")]
    [Header("StartScene")]
    public GameObject player;
    public Animator objectAnim;
    public CoalSpawn[] coalSpawn;
    [Header("EndScene")]
    public Collider2D nextMapWall_phase3;

    public AudioSource audioSource;
    public AudioClip topSteamSound;
    public AudioClip mechaBirdRoarSound;
    public AudioClip mechaBirdRoar2Sound;
    public AudioClip flySound;

    /// <summary>
    /// The boss reference is set in Start; coroutines launched from the boss's Start only reach it
    /// after their opening waits.
    /// </summary>
    void Start()
    {
        stage3_Boss = GetComponent<Stage3_Boss>();
    }

    void ShowArrow()
    {
        arrow.GetComponent<ArrowCtrl>().OnOffArrow();
    }

    void ShowHpBar()
    {
        hpBar.GetComponent<HpBarMoveCtrl>().ShowHpBar();
    }

    void HideHpBar()
    {
        hpBar.GetComponent<HpBarMoveCtrl>().HideHpBar();
    }

    void SteamSoundSync()
    {
        audioSource.PlayOneShot(topSteamSound);
    }


    void TopSteamAnimSync()
    {
        smallSteamAnim.Play("Steam");
        bigSteamAnim.Play("Steam");
    }

    void RoarSoundSync()
    {
        audioSource.PlayOneShot(mechaBirdRoarSound);
    }

    void Roar2SoundSync()
    {
        audioSource.PlayOneShot(mechaBirdRoar2Sound);
    }

    void FlySoundSync()
    {
        audioSource.PlayOneShot(flySound);
    }

    #region Start Scene

    public void Phase1_StartScene()
    {
        // The HP bar is switched off for the intro.
        hpBar.GetComponent<HpBarMoveCtrl>().OffHpBar();

        player.GetComponent<PlayerMove>().enabled = false;
        player.GetComponent<ShootAngle>().enabled = false;
        // clear stays true for the whole walk and is lowered at its end.
        player.GetComponent<PlayerStatus>().clear = true;
        StartCoroutine(Player_Move());
    }

    void Show_Boss()
    {
        for (int i = 0; i < stage3_Boss.rens.Length; i++)
        {
            stage3_Boss.rens[i].enabled = true;
        }
    }

    IEnumerator Player_Move() //플레이어 무빙
    {
        float elapsedTime = 0;
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 1f);

        yield return new WaitForSeconds(1f);

        // Walks right for about 3 seconds at 4 units per second, roughly 12 units; distance comes
        // from summed frame times, not a target position.
        while (elapsedTime < 3f)
        {
            player.transform.position += Vector3.right * 4f * Time.deltaTime;
            yield return null;
            elapsedTime += Time.deltaTime;
        }
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 0);

        RoarSoundSync(); // 사운드
        stage3_Boss.CamShakeAnim();

        yield return new WaitForSeconds(1f);

        // A 180 degree yaw makes the player look back, and zero restores it a second later.
        player.transform.eulerAngles = new Vector2(0, 180);


        yield return new WaitForSeconds(1f);

        player.transform.eulerAngles = Vector2.zero;
        stage3_Boss.boss_Anim.Play("Stage3_Boss_StartScene");

        yield return new WaitForSeconds(1f);

        elapsedTime = 0;
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 1f);

        // Walks about 5 units left (2.5 seconds at 2 units per second) before controls return.
        while (elapsedTime < 2.5f)
        {
            player.transform.position += Vector3.left * 2f * Time.deltaTime;
            yield return null;
            elapsedTime += Time.deltaTime;
        }
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 0);
        player.GetComponent<PlayerStatus>().clear = false;
        player.GetComponent<PlayerMove>().enabled = true;
        player.GetComponent<ShootAngle>().enabled = true;
    }
    #endregion

    /// <summary>
    /// Controls stay enabled here; only the clear flag is raised while the body rises.
    /// </summary>
    public void Phase1_EndScene() //1페이즈 끝
    {
        player.GetComponent<PlayerStatus>().clear = true;
        stage3_Boss.boss_Anim.Play("RageMove1"); //몸통 올라감
    }

    void Phase1_NextMapWallOpen()
    {
        // Lowers the flag and turns the wall into a trigger so it stops blocking.
        player.GetComponent<PlayerStatus>().clear = false;
        nextMapWall.isTrigger = true;
    }

    void Stage3_BottomSteam()
    {
        for (int i = 0; i < bottomSteamAnim.Length; i++)
        {
            bottomSteamAnim[i].Play("FlySteam");
        }
    }

    void Stage3_WingAnim()
    {
        wingAnim.Play("Fly");
    }

    #region Phase 3

    public void Phase3_Start() //페이즈3 시작, 플레이어 무빙컷씬
    {
        StartCoroutine(Phase3_CutScene());
    }

    void Phase3_CoalSpawnSync()
    {
        for (int i = 0; i < coalSpawn.Length; i++)
        {
            coalSpawn[i].enabled = true;
        }
    }

    /// <summary>
    /// Unlike the phase 1 intro, this cutscene does not re-enable PlayerMove or ShootAngle; the
    /// boss's Phase3_Setting does.
    /// </summary>
    IEnumerator Phase3_CutScene()
    {
        float elapsedTime = 0;
        player.GetComponent<PlayerStatus>().clear = true;
        player.GetComponent<PlayerMove>().enabled = false;
        player.GetComponent<ShootAngle>().enabled = false;

        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 1f);

        yield return new WaitForSeconds(1f);

        // Walks about 16 units right (4 seconds at 4 units per second), then the object animation
        // plays during the 4-second wait.
        while (elapsedTime < 4f)
        {
            player.transform.position += Vector3.right * 4f * Time.deltaTime;
            yield return null;
            elapsedTime += Time.deltaTime;
        }
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 0);


        objectAnim.Play("Phase3_CutScene");

        yield return new WaitForSeconds(4f);

        player.transform.eulerAngles = new Vector2(0, 180);

        elapsedTime = 0;
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 1f);

        while (elapsedTime < 2.5f)
        {
            player.transform.position += Vector3.left * 2f * Time.deltaTime;
            yield return null;
            elapsedTime += Time.deltaTime;
        }

        // Shows the renderers the boss hid in Start for phase 3.
        for (int i = 0; i < stage3_Boss.rens.Length; i++)
        {
            stage3_Boss.rens[i].enabled = true;
        }
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 0);
        stage3_Boss.boss_Anim.Play("RageMove2");

        yield return new WaitForSeconds(2f); // 원래 보스 나오는 시간

        elapsedTime = 0;
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 1f);

        // Walks about 1.5 seconds at 2 units per second, roughly 3 units right.
        while (elapsedTime <= 1.5f)
        {
            player.transform.position += Vector3.right * 2f * Time.deltaTime;
            yield return null;
            elapsedTime += Time.deltaTime;
        }

        // testWingCol may be unassigned, so it is null-checked before being switched back on.
        if (stage3_Boss.testWingCol != null)
            stage3_Boss.testWingCol.enabled = true;
        player.GetComponent<PlayerStatus>().clear = false;
    }


    void Phase3_EndScene_End()
    {
        player.GetComponent<PlayerStatus>().clear = false;
        nextMapWall_phase3.isTrigger = true;
    }

    public void Phase3_CoalSpawnEnd()
    {
        // Reverses Phase3_CoalSpawnSync by turning every spawner off.
        for (int i = 0; i < coalSpawn.Length; i++)
        {
            coalSpawn[i].enabled = false;
            // Switching a script off leaves its coroutines running, and Spawn calls AutoSpawn again.
            coalSpawn[i].StopAllCoroutines();
        }
    }
    #endregion
}
