/*
 * Runs the stage 1 boss's opening and ending cutscenes. Awake copies the boss's components.
 * StartScene pops a bridge, freezes block spawning and player control, plays the start and roar
 * animations on timers, then turns on blocks, spawning, the pattern scripts and player control,
 * and starts the boss's pattern cycle. EndScene stops blocks, fires the end ink breaths, fades
 * endImage in, clears stage objects and hides the boss and scenery. It then shows the clear scene,
 * moves the player to playerSpawnTr and fades endImage back out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage1_Boss_SceneCtrl : MonoBehaviour
{
    private Stage1_Boss stage1_Boss;
    public GameObject[] blocks;
    public GameObject[] endInkBreathPos;
    public GameObject[] hideObject;
    public GameObject clearScene;
    public BackGroundCtrl[] backGroundCtrl;
    public Image endImage;
    public Transform playerSpawnTr;

    private GameObject player;

    private AudioSource boss_Audio;
    private AudioClip roarSound;
    private AudioClip clearSound;
    private Animator boss_Anim;
    private InkBreath inkBreath;
    private HeavyRain heavyRain;
    private TailTower tailTower;
    private Swing swing;
    private Transform tr;

    /// <summary>
    /// Seconds. With 2 and 2, the intro takes about 6 s (2 + 2 + 2) before the first pattern cycle
    /// starts.
    /// </summary>
    private float startTime = 2f;
    private float animSync = 2f;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player");
        stage1_Boss = GetComponent<Stage1_Boss>();
        // The boss's references are copied in Awake, so they are set before the boss's Start
        // calls StartScene, whichever Start runs first.
        boss_Anim = stage1_Boss.boss_Anim;
        boss_Audio = stage1_Boss.audioSource;
        roarSound = stage1_Boss.roarSound;
        clearSound = stage1_Boss.clearSound;
        inkBreath = stage1_Boss.inkBreath;
        heavyRain = stage1_Boss.heavyRain;
        tailTower = stage1_Boss.tailTower;
        swing = stage1_Boss.swing;
        tr = transform;
    }

    public void StartScene()
    {
        StartCoroutine(StartScene_Cor());
    }

    IEnumerator StartScene_Cor()
    {
        GameObject bridge = Singleton<ObjectPool>.Instance.PopFromPool("Bridge_Stage1");
        // The bridge appears one unit below the boss.
        bridge.transform.position = new Vector3(tr.position.x, tr.position.y - 1f);
        bridge.SetActive(true);

        // Spawning, movement and aiming stay off until the roar has finished.
        BlockSpawn.Instance.isSpawn = false;
        player.GetComponent<PlayerMove>().enabled = false;
        player.GetComponent<ShootAngle>().enabled = false;
        boss_Anim.Play("CutScene_Start");
        yield return new WaitForSeconds(startTime);

        boss_Anim.Play("CutScene_Roar");
        boss_Audio.PlayOneShot(roarSound);
        yield return new WaitForSeconds(animSync);

        bridge.GetComponent<Animator>().Play("CutScene_Bridge");
        boss_Anim.Play("Stage1_Boss_Idle");
        for (int i = 0; i < blocks.Length; i++)
        {
            blocks[i].GetComponent<BlockMove>().isMove = true;
        }
        BlockSpawn.Instance.isSpawn = true;

        inkBreath.enabled = true;
        heavyRain.enabled = true;
        tailTower.enabled = true;
        player.GetComponent<PlayerMove>().enabled = true;
        player.GetComponent<ShootAngle>().enabled = true;

        yield return new WaitForSeconds(startTime);

        Singleton<ObjectPool>.Instance.PushToPool("Bridge_Stage1", bridge);
        // The boss begins its idle wait, then its first pattern.
        stage1_Boss.Stage1_AnimEndPoint();
    }

    public void EndScene()
    {
        StartCoroutine(EndScene_Cor());

    }

    IEnumerator EndScene_Cor()
    {
        // This local array of every Block-tagged object differs from the blocks field, so spawned
        // blocks are stopped too.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Block");

        for (int i = 0; i < blocks.Length; i++)
        {
            blocks[i].GetComponent<BlockMove>().isMove = false;
        }
        BlockSpawn.Instance.isSpawn = false;

        for (int i = 0; i < endInkBreathPos.Length; i++)
        {
            endInkBreathPos[i].GetComponent<Stage1_End>().FireBreath();
            // Each breath fires 0.1 s after the previous one.
            yield return new WaitForSeconds(0.1f);
        }

        // Alpha rises by 0.3 per second, so fading from 0 takes about 3.3 s. Color does not clamp,
        // so the loop ends just past 1, and the next line sets it to exactly 1.
        while (endImage.color.a <= 1)
        {
            endImage.color += new Color(0, 0, 0, 0.3f * Time.deltaTime);
            yield return null;
        }

        endImage.color = new Color(endImage.color.r, endImage.color.g, endImage.color.b, 1f);

        for (int i = 0; i < endInkBreathPos.Length; i++)
        {
            endInkBreathPos[i].SetActive(false);
        }

        for (int i = 0; i < blocks.Length; i++)
        {
            blocks[i].GetComponent<Renderer>().enabled = false;
            blocks[i].GetComponent<Collider2D>().enabled = false;
        }

        if (SoundMgr.Instance != null)
        {
            SoundMgr.Instance.Destroy();
        }

        inkBreath.StopPattern();
        heavyRain.StopPattern();
        tailTower.StopPattern();
        swing.StopPattern();

        GameObject[] tail = GameObject.FindGameObjectsWithTag("TailTower");

        for (int i = 0; i < tail.Length; i++)
        {
            Singleton<ObjectPool>.Instance.PushToPool("Top", tail[i]);
        }

        GameObject[] house = GameObject.FindGameObjectsWithTag("House");

        for (int i = 0; i < house.Length; i++)
        {
            Singleton<ObjectPool>.Instance.PushToPool("House", house[i]);
        }

        // rens is the boss's renderer array; turning it off hides the boss body behind the fade.
        for (int i = 0; i < stage1_Boss.rens.Length; i++)
        {
            stage1_Boss.rens[i].enabled = false;
        }

        for (int i = 0; i < hideObject.Length; i++)
        {
            hideObject[i].SetActive(false);
        }
        clearScene.SetActive(true);

        for (int i = 0; i < backGroundCtrl.Length; i++)
        {
            backGroundCtrl[i].isMove = false;
        }

        yield return new WaitForSeconds(1f);

        boss_Audio.PlayOneShot(clearSound);

        // This local lookup hides the field of the same name.
        GameObject player = GameObject.FindWithTag("Player");
        player.transform.position = playerSpawnTr.position;

        // The fade out runs at the same 0.3 per second and ends just below 0, then alpha is set to
        // exactly 0.
        while (endImage.color.a >= 0)
        {
            endImage.color -= new Color(0, 0, 0, 0.3f * Time.deltaTime);
            yield return null;
        }

        endImage.color = new Color(endImage.color.r, endImage.color.g, endImage.color.b, 0f);
    }
}
