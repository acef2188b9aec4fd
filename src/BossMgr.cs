/*
 * Runs one of three boss fights on top of EnemyObject, chosen by bossStageNumber. Awake reads HP
 * and phase thresholds from stageInfo and starts that stage's intro coroutine, which ends by
 * calling Stage_Play. Stage_Play picks a pattern animation and sets onPlay. Methods with no caller
 * in this class are reached by name, for example through animation events; they launch the attack
 * scripts and end in the stage's AnimEndPoint, which clears onPlay, waits patternTerm and loops
 * back to Stage_Play. Take_Damage sets isRage when HP falls under the next threshold, which halts
 * the loop until a rage sequence clears it, and it routes zero HP to the stage's death sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossMgr : EnemyObject
{
    /// <summary>
    /// Per-stage data: boss max HP, phase thresholds, and the pattern objects whose scripts the
    /// setup methods fetch.
    /// </summary>
    public StageInfo stageInfo;
    /// <summary>
    /// Set 1-based in the inspector. InitSetting decrements it once in Awake, so from then on 0, 1
    /// and 2 index stageInfo.stage and stand for stages 1, 2 and 3.
    /// </summary>
    public int bossStageNumber;
    
    /// <summary>
    /// Boss health is tracked here, separately from the inherited curHp and maxHp that
    /// EnemyObject.OnEnable refills.
    /// </summary>
    public int curHP;
    public int maxHP;
    public int damage;
    /// <summary>
    /// HP thresholds copied from the stage data; phaseCount indexes the next one to compare
    /// against.
    /// </summary>
    public int[] phaseHP;
    
    /// <summary>
    /// Number of thresholds crossed so far. It widens the random pattern range in stages 1 and 2
    /// and selects the attack phase in stage 3.
    /// </summary>
    public int phaseCount;
    /// <summary>
    /// True while a pattern runs. Stage_Play refuses to start another, and the stage 2 and 3 rage
    /// moves wait for it to clear.
    /// </summary>
    public bool onPlay;
    /// <summary>
    /// True from a threshold crossing until a rage sequence ends; it blocks both damage and new
    /// patterns.
    /// </summary>
    public bool isRage;

    public Image hpBarImage;
    public Animator anim;
    /// <summary>
    /// Includes colliders on this object as well as its children; rage moves and cutscenes switch
    /// all of them together.
    /// </summary>
    Collider2D[] cols;
    public GameObject player;
    public SpriteRenderer spriteRenderer;

    AudioSource audioSource;

    /// <summary>
    /// Handle of the stage 1 pause coroutine, kept so Stage1_Die can cancel it.
    /// </summary>
    Coroutine curCor;

    [Header("- Stage 1 -")]
    public GameObject[] blocks;
    public float animSync;
    public GameObject[] endInkBreathPos;
    public Image endImage;
    public Renderer[] ren;
    public GameObject[] hideObject;
    public GameObject clearScene;
    public BackGroundCtrl[] backGroundCtrl;
    public Animator armAnim;
    public AudioClip roarSound;
    public AudioClip dieSound;
    public AudioClip clearSound;
    public AudioClip rageSound;
    public GameObject inkWall;
    private Animator bridgeAnim;

    [Header("- Stage 2 -")]
    public GameObject wall;

    [Header("- Stage 3 -")]
    public LegDrop legDrop;
    public ShootCoal shootCoal;
    public FireBall fireBall;
    public TrainShake trainShake;
    public Collider2D phase1_rightWall;
    public Animator[] bottomSteamAnim;
    public Animator wingAnim;

    InkBreath inkBreath;
    HeavyRain heavyRain;
    Swing swing;
    TailTower tailTower;
    LegAttack legAttack;
    WebFire webFire;
    NailAttack nailAttack;
    SpiderDrop spiderDrop;
    ShootWeb shootWeb;
    SpiderSpawn spiderSpawn;
    /// <summary>
    /// When true, Stage3_RagePattern refuses to start, just as it does while onPlay is set.
    /// </summary>
    public bool onDeafultPlay;
    /// <summary>
    /// Cycle position for stage 3 phases 1 and 3. Both phases share this counter, and nothing
    /// resets it between them.
    /// </summary>
    int patternCount;
    public Animator flyVerAnim;
    public LegAttack_v3 legAttack_V3;
    public Collider2D phase3_Col;
    public Animator objectAnim;
    public CameraShake cameraShake;
    public FlyVersionCtrl flyVersionCtrl;

    /// <summary>
    /// Contact time accumulated in OnTriggerStay2D toward the next 0.1 s stage 1 hit.
    /// </summary>
    float timerBoss;

    /// <summary>
    /// Idle pause between patterns. Stage-specific code overwrites it: 2.0 in stage 2 rage, 4.0 and
    /// 1.5 in stage 3.
    /// </summary>
    public float patternTerm = 1.5f;
    public float startTime = 2.0f;

    /// <summary>
    /// Replacement InkBreath and HeavyRain values written by Stage1_RageEnd.
    /// </summary>
    public float rage_InkBreath_ShootCycleTime = 2.2f;
    public int rage_InkBreath_Count = 5;
    public float rage_InkBreath_ShowLaserTime = 1.5f;

    public float rage_HeavyRain_ShootCycleTime = 1.2f;
    public int rage_HeavyRain_Count = 7;

    public float shakeAmount = 0.2f;
    public float shakeTimer = 1.3f;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        cols = GetComponentsInChildren<Collider2D>();
        player = GameObject.FindWithTag("Player");
        // Runs in Awake, so phase data and the intro coroutine exist before Start. The intro first
        // uses audioSource only after a wait, and by then Start has assigned it.
        InitSetting();
    }

    public override void OnEnable()
    {
        base.OnEnable();
    }

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        // Test hook: with isTest set, pressing E deals 300 damage.
        if (isTest && Input.GetKeyDown(KeyCode.E))
        {
            Take_Damage(300);
        }
    }

    private void InitSetting()
    {
        bossStageNumber--;
        maxHP = stageInfo.stage[bossStageNumber].bossMaxHP;
        curHP = maxHP;

        // The element-wise copy keeps phaseHP independent of the stage data's own array.
        phaseHP = new int[stageInfo.stage[bossStageNumber].bossPhaseHP_key.Length];

            for (int i = 0; i < stageInfo.stage[bossStageNumber].bossPhaseHP_key.Length; i++)
            {
                phaseHP[i] = stageInfo.stage[bossStageNumber].bossPhaseHP_key[i];
            }

        // Indexes other than 0 to 2 leave the boss without pattern scripts or an intro.
        switch (bossStageNumber)
        {
            case 0:
                Stage1_BossSetting();
                break;
            case 1:
                Stage2_BossSetting();
                break;
            case 2:
                Stage3_BossSetting();
                break;
            default:
                break;
        }
    }

    public override void Take_Damage(int damage)
    {
        // Damage is ignored outright after death and during rage, so HP cannot drop through a
        // second threshold while a rage sequence plays.
        if (isDie) { return; }
        if (isRage) { return; }

        base.Take_Damage(damage);
        curHP -= damage;
        // Example: maxHP 1000 and curHP 700 after a 300 hit give a fill of 0.7.
        hpBarImage.fillAmount = (float)curHP / (float)maxHP;
        if (curHP <= 0) 
        {
            isDie = true;
            Debug.Log("Die");
            Die();
            return;
        }

        // Once every threshold has been crossed, further damage only lowers HP.
        if (phaseHP.Length <= phaseCount) { return; }

        // Example: phaseHP {700, 400}, maxHP 1000. A 300 hit brings HP to 700, which is not below
        // 700, so nothing happens. A second 300 hit brings it to 400, so rage starts, phaseCount
        // becomes 1, and 400 becomes the next threshold. One call crosses at most one threshold.
        if (curHP < phaseHP[phaseCount])
        {
            Debug.Log("rage");
            isRage = true;
            phaseCount++;
            // Hands the crossing to the stage's rage handler, which may act now or wait for the
            // running pattern to end.
            Stage_Stop(bossStageNumber);
        }
    }

    private void Stage1_BossSetting()
    {
        // PatternInfo slots 0 to 2 must carry InkBreath, HeavyRain and Swing, and
        // defaultPatternInfo slot 0 must carry TailTower.
        inkBreath = stageInfo.stage[bossStageNumber].PatternInfo[0].script.GetComponent<InkBreath>();
        heavyRain = stageInfo.stage[bossStageNumber].PatternInfo[1].script.GetComponent<HeavyRain>();
        swing = stageInfo.stage[bossStageNumber].PatternInfo[2].script.GetComponent<Swing>();
        tailTower = stageInfo.stage[bossStageNumber].defaultPatternInfo[0].script.GetComponent<TailTower>();
        StartCoroutine(Stage1_CutScene());
    }

    private IEnumerator Stage1_CutScene()
    {
        // Takes a bridge from the pool for the intro; it goes back to the pool once the intro
        // ends.
        GameObject bridge = ObjectPool.Instance.PopFromPool("Bridge_Stage1");
        bridgeAnim = bridge.GetComponent<Animator>();
        bridge.SetActive(true);
        // Block spawning, player movement and aiming stay off until the roar finishes.
        BlockSpawn.Instance.isSpawn = false;
        player.GetComponent<PlayerMove>().enabled = false;
        player.GetComponent<ShootAngle>().enabled = false;

        // A zero wait still yields, so the first animation call happens on a later frame rather
        // than inside Awake.
        yield return new WaitForSeconds(0.0f);
        anim.Play("CutScene_Start");
        yield return new WaitForSeconds(startTime);
        anim.Play("CutScene_Roar");
        audioSource.PlayOneShot(roarSound);
        // animSync lines the bridge animation up with the roar.
        yield return new WaitForSeconds(animSync);
        bridgeAnim.Play("CutScene_Bridge");
        anim.Play("Stage1_Boss_Idle");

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
        // The bridge stays out for another startTime before it returns to the pool and the first
        // pattern starts.
        yield return new WaitForSeconds(startTime);
        ObjectPool.Instance.PushToPool("Bridge_Stage1", bridge);
        Stage_Play();
    }

    private void Stage1_Play()
    {
        if (isRage) { return; }
        if (isDie) { return; }

        // Integer Random.Range excludes the upper bound. With phaseCount 0 it picks 1 or 2, so no
        // Swing. With phaseCount 1 it picks 1, 2 or 3.
        switch (Random.Range(1, 3 + phaseCount))
        {
            case 1:
                anim.Play("InkBreath");
                break;

            case 2:
                // After the first threshold, HeavyRain2 plays instead.
                if (phaseCount != 0) { anim.Play("HeavyRain2"); }
                else { anim.Play("HeavyRain"); }
                break;

            case 3:
                armAnim.Play("Swing");
                break;

            default:
                break;
        }

        // onPlay stays true until Stage1_AnimEndPoint, which blocks overlapping Stage_Play calls.
        onPlay = true;
    }
    /// <summary>
    /// Stage1_InkBreath, Stage1_HeavyRain and Stage1_TailTower have no caller in this class; Unity
    /// reaches them by name, for example from animation events.
    /// </summary>
    private void Stage1_InkBreath()
    {
        inkBreath.PlayPattern();
    }

    private void Stage1_HeavyRain()
    {
        heavyRain.PlayPattern();
    }

    private void Stage1_TailTower()
    {
        tailTower.PlayPattern();
    }

    /// <summary>
    /// Runs when a pattern animation ends. A pending rage takes priority over the normal
    /// pause-and-repeat.
    /// </summary>
    public void Stage1_AnimEndPoint()
    {
        if (isRage)
        {
            onPlay = false;
            Stage1_RagePattern();
            return;
        }

        onPlay = false;
        // The handle is kept so Stage1_Die can stop the pause before it calls Stage_Play.
        curCor = StartCoroutine(Stage1_PatternTerm());
    }

    private IEnumerator Stage1_PatternTerm()
    {
        anim.Play("Stage1_Boss_Idle");
        yield return new WaitForSeconds(patternTerm);
        Stage_Play();
    }

    /// <summary>
    /// Roars and halts all three looping patterns; Stage1_RageEnd later restarts the loop with the
    /// rage settings.
    /// </summary>
    private void Stage1_RagePattern()
    {
        anim.Play("Stage1_RageRoar");
        audioSource.PlayOneShot(rageSound);
        inkBreath.StopPattern();
        heavyRain.StopPattern();
        tailTower.StopPattern();
    }

    private void Stage1_OffRage()
    {
        isRage = false;
    }

    private void Stage1_RageEnd()
    {
        // The rage values are written once and never restored, so every later pattern keeps them.
        inkBreath.shootCycleTime = rage_InkBreath_ShootCycleTime;
        inkBreath.count = rage_InkBreath_Count;
        inkBreath.showLaserTime = rage_InkBreath_ShowLaserTime;

        heavyRain.shootCycleTime = rage_HeavyRain_ShootCycleTime;
        heavyRain.count = rage_HeavyRain_Count;

        // isRage must be cleared before Stage1_AnimEndPoint runs, or that call would route back
        // into Stage1_RagePattern instead of resuming the loop.
        isRage = false;
        tailTower.ReplayPattern();
        Stage1_AnimEndPoint();
    }

    private void Stage1_Die()
    {
        audioSource.PlayOneShot(dieSound);
        // Marks the stage cleared on the player before the end scene runs.
        player.GetComponent<PlayerStatus>().clear = true;
        inkBreath.StopPattern();
        heavyRain.StopPattern();
        tailTower.StopPattern();
        swing.StopPattern();

        // Cancels a pending pause so it does not resume.
        if (curCor != null) { StopCoroutine(curCor); }
        
        // Returns every live pooled object found by tag. The tags map to pool keys as Swing to
        // SwingObject, TailTower to Top, and House to House.
        GameObject[] swingObj = GameObject.FindGameObjectsWithTag("Swing");
        for (int i = 0; i < swingObj.Length; i++)
        {
            ObjectPool.Instance.PushToPool("SwingObject", swingObj[i]);
        }

        GameObject[] tail = GameObject.FindGameObjectsWithTag("TailTower");
        for (int i = 0; i < tail.Length; i++)
        {
            ObjectPool.Instance.PushToPool("Top", tail[i]);
        }

        GameObject[] house = GameObject.FindGameObjectsWithTag("House");
        for (int i = 0; i < house.Length; i++)
        {
            ObjectPool.Instance.PushToPool("House", house[i]);
        }

        StartCoroutine(Stage1_EndScene());
    }

    private IEnumerator Stage1_EndScene()
    {
        // Holds every object tagged Block at this moment, and hides the blocks field inside this
        // coroutine.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Block");

        for (int i = 0; i < blocks.Length; i++)
        {
            blocks[i].GetComponent<BlockMove>().isMove = false;
        }

        BlockSpawn.Instance.isSpawn = false;

        // Fires one end breath per position, 0.1 s apart.
        for (int i = 0; i < endInkBreathPos.Length; i++)
        {
            endInkBreathPos[i].GetComponent<Stage1_End>().FireBreath();
            yield return new WaitForSeconds(0.1f);
        }

        // Fades in at 0.3 alpha per second, about 3.3 s from clear. The loop exits once alpha
        // passes 1, and the next line snaps the overshoot back to exactly 1.
        while (endImage.color.a <= 1.0f)
        {
            endImage.color += new Color(0.0f, 0.0f, 0.0f, 0.3f * Time.deltaTime);
            yield return null;
        }
        endImage.color = new Color(endImage.color.r, endImage.color.g, endImage.color.b, 1.0f);

        for (int i = 0; i < endInkBreathPos.Length; i++)
        {
            endInkBreathPos[i].SetActive(false);
        }

        for (int i = 0; i < blocks.Length; i++)
        {
            blocks[i].GetComponent<Renderer>().enabled = false;
            blocks[i].GetComponent<Collider2D>().enabled = false;
        }

        // Repeats the cleanup from Stage1_Die now that the screen is covered.
        inkBreath.StopPattern();
        heavyRain.StopPattern();
        tailTower.StopPattern();
        swing.StopPattern();

        GameObject[] tail = GameObject.FindGameObjectsWithTag("TailTower");
        for (int i = 0; i < tail.Length; i++)
        {
            ObjectPool.Instance.PushToPool("Top", tail[i]);
        }

        GameObject[] house = GameObject.FindGameObjectsWithTag("House");
        for (int i = 0; i < house.Length; i++)
        {
            ObjectPool.Instance.PushToPool("House", house[i]);
        }

        for (int i = 0; i < ren.Length; i++)
        {
            ren[i].enabled = false;
        }

        for (int i = 0; i < hideObject.Length; i++)
        {
            hideObject[i].SetActive(false);
        }

        // The clear scene is switched on while the screen is fully covered.
        clearScene.SetActive(true);

        for (int i = 0; i < backGroundCtrl.Length; i++)
        {
            backGroundCtrl[i].isMove = false;
        }
        yield return new WaitForSeconds(1.0f);
        audioSource.PlayOneShot(clearSound);

        GameObject player = GameObject.FindWithTag("Player");
        // Puts the player at a fixed point for the clear scene before the fade back out.
        player.transform.position = new Vector3(-4.0f, 0.3f, 0.0f);

        // Mirrors the fade-in: it runs until alpha drops below 0, then snaps alpha to 0.
        while(endImage.color.a >= 0.0f)
        {
            endImage.color -= new Color(0.0f, 0.0f, 0.0f, 0.3f * Time.deltaTime);
            yield return null;
        }
        endImage.color = new Color(endImage.color.r, endImage.color.g, endImage.color.b, 0.0f);
    }

    private void Stage2_BossSetting()
    {
        legAttack = stageInfo.stage[bossStageNumber].PatternInfo[0].script.GetComponent<LegAttack>();
        webFire = stageInfo.stage[bossStageNumber].PatternInfo[1].script.GetComponent<WebFire>();
        nailAttack = stageInfo.stage[bossStageNumber].PatternInfo[2].script.GetComponent<NailAttack>();
        spiderDrop = stageInfo.stage[bossStageNumber].PatternInfo[3].script.GetComponent<SpiderDrop>();
        shootWeb = stageInfo.stage[bossStageNumber].PatternInfo[4].script.GetComponent<ShootWeb>();
        spiderSpawn = stageInfo.stage[bossStageNumber].defaultPatternInfo[0].script.GetComponent<SpiderSpawn>();

        // The boss stays hidden through the intro until StartMove plays.
        spriteRenderer.enabled = false;
        StartCoroutine(Stage2_CutScene());
    }

    private IEnumerator Stage2_CutScene()
    {
        player.GetComponent<PlayerMove>().enabled = false;
        player.GetComponent<ShootAngle>().enabled = false;

        // MoveTowards lands exactly on its target, so the exact comparison ends the loop. The
        // player slides at 10 units per second.
        while (player.transform.position.x != 0)
        {
            player.transform.position = Vector2.MoveTowards(player.transform.position, new Vector2(0, player.transform.position.y), Time.deltaTime * 10.0f);
            yield return null;
        }
        yield return new WaitForSeconds(1.0f);

        // The wall then moves to y = 0 at 20 units per second.
        while (wall.transform.position.y != 0.0f)
        {
            wall.transform.position = Vector2.MoveTowards(wall.transform.position, new Vector2(wall.transform.position.x, 0.0f), Time.deltaTime * 20.0f);
            yield return null;
        }
        yield return new WaitForSeconds(1.0f);

        // Turns the player around for one second and then back.
        player.transform.eulerAngles = new Vector2(0, 180.0f);
        yield return new WaitForSeconds(1.0f);
        player.transform.eulerAngles = Vector2.zero;
        yield return new WaitForSeconds(2.0f);
        anim.Play("StartMove");
        spriteRenderer.enabled = true;
    }

    /// <summary>
    /// Reached by name. It returns control to the player and starts the pattern loop through
    /// Stage2_AnimEndPoint.
    /// </summary>
    private void Stage2_StartSetting()
    {
        gameObject.SetActive(true);
        player.GetComponent<PlayerMove>().enabled = true;
        player.GetComponent<ShootAngle>().enabled = true;
        Stage2_AnimEndPoint();
    }

    private void Stage2_Play()
    {
        if (isRage) { return; }

        // The three-case window slides up with phaseCount: 0 gives cases 1 to 3, 1 gives 2 to 4,
        // and 2 gives 3 to 5, which adds spider drop and shoot web and drops the earlier patterns.
        switch (Random.Range(1 + phaseCount, 4 + phaseCount))
        {
            case 1:
                anim.Play("NailRoar");
                break;

            case 2:
                anim.Play("LegRoar");
                break;

            case 3:
                anim.Play("FireWeb_Start");
                break;

            case 4:
                anim.Play("SpiderDrop");
                break;

            case 5:
                anim.Play("ShootWeb");
                break;

            default:
                break;
        }

        onPlay = true;
    }

    private void Stage2_Die()
    {
        spiderSpawn.enabled = false;
    }

    private void Stage2_LegAttackPattern()
    {
        legAttack.PlayPattern();
    }

    private void Stage2_NailAttackPattern()
    {
        nailAttack.PlayPattern();
    }

    private void Stage2_FireWebPattern()
    {
        webFire.PlayPattern();
    }

    private void Stage2_SpiderDropPattern()
    {
        spiderDrop.PlayPattern();
    }

    private void Stage2_SpiderSpawnPattern()
    {
        spiderSpawn.PlayPattern();
    }

    private void Stage2_ShootWebPattern()
    {
        shootWeb.PlayPattern();
    }

    /// <summary>
    /// Called from Stage_Stop and again from Stage2_AnimEndPoint. Phase 1 waits for the running
    /// pattern, while phase 2 interrupts it at once.
    /// </summary>
    private void Stage2_RagePattern()
    {
        switch (phaseCount)
        {
            case 1:
                // If a pattern is still running, Stage2_AnimEndPoint calls back here once it ends.
                if (onPlay) { return; }

                // Colliders stay off during the move; Stage2_Rage1 and Stage2_Rage2 turn them back
                // on.
                for (int i = 0; i < cols.Length; i++)
                {
                    cols[i].enabled = false;
                }
                anim.Play("RageMove1");
                break;

            case 2: 
                for (int i = 0; i < cols.Length; i++)
                {
                    cols[i].enabled = false;
                }
                spiderSpawn.enabled = false;
                legAttack.StopPattern();
                webFire.StopPattern();
                spiderDrop.StopPattern();
                anim.Play("RageMove2");
                break;

            default:
                break;
        }     
    }

    /// <summary>
    /// Runs after RageMove1. Example: a rotSpeed of 100 becomes 150.
    /// </summary>
    private void Stage2_Rage1()
    {
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].enabled = true;
        }
        patternTerm = 2.0f;
        spiderSpawn.enabled = true;
        webFire.rotSpeed *= 1.5f;
    }

    private void Stage2_Rage2()
    {
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].enabled = true;
        }
        // Resets the spawn timer and sets a 10 s cycle before re-enabling spawning, which
        // Stage2_RagePattern had switched off for the move.
        spiderSpawn.timer = 0.0f;
        spiderSpawn.spawnCycleTime = 10.0f;
        spiderSpawn.enabled = true;
    }

    public void Stage2_AnimEndPoint()
    {
        if (isRage) 
        { 
            onPlay = false;
            Stage2_RagePattern();
            return; 
        }

        onPlay = false;
        StartCoroutine(Stage2_PatternTerm());
    }

    private void Stage2_OffRage()
    {
        isRage = false;
    }

    private IEnumerator Stage2_PatternTerm()
    {
        anim.Play("stage2_boss_idle");
        yield return new WaitForSeconds(patternTerm);
        Stage_Play();
    }

    private void Stage3_BossSetting()
    {
        StartCoroutine(Stage3_CutScene());
    }

    /// <summary>
    /// Stage 3 has no intro beyond a 2 s delay before the first pattern.
    /// </summary>
    private IEnumerator Stage3_CutScene()
    {
        yield return new WaitForSeconds(2.0f);

        Stage_Play();
    }

    public void Stage3_LegDrop()
    {
        legDrop.PlayPattern();
    }
    private void Stage3_FireBall()
    {
        fireBall.PlayPattern();
    }

    private void Stage3_TrainWingAnimSync()
    {
        wingAnim.Play("TrainSwing");
    }

    private void Stage3_FireBallSync()
    {
        fireBall.SpawnFire();
    }

    public void Stage3_ShootCoal()
    {
        shootCoal.PlayPattern();
    }

    /// <summary>
    /// Even phaseCount values run attack phases, with 0, 2 and 4 mapping to phases 1, 3 and 5. Odd
    /// values, and anything above 4, start nothing here; rage moves and cutscenes cover those
    /// stretches.
    /// </summary>
    private void Stage3_Play()
    {
        switch (phaseCount)
        {
            case 0:
                Stage3_Phase1_Play();
                break;

            case 2:
                Stage3_Phase3_Play();
                break;

            case 4:
                Stage3_Phase5_Play();
                break;

            default:
                break;
        }
    }

    private void Stage3_Phase1_Play()
    {
        if (isRage) { return; }

        // Alternates LegDrop and ShootCoal: 0, 1, 0, 1 and so on.
        switch (patternCount)
        {
            case 0:
                Stage3_LegDrop();
                break;

            case 1:
                Stage3_ShootCoal();
                break;

            default:
                break;
        }

        onPlay = true;
        patternCount++;
        if (patternCount == 2) { patternCount = 0; }
    }

    private void Stage3_Phase3_Play()
    {
        if (isRage) { return; }

        // Three-step cycle of fire ball, fire ball, then train shake. Each completed cycle raises
        // fireBall.spawnCount by one.
        switch (patternCount)
        {
            case 0:
                Stage3_FireBall();
                break;

            case 1:
                Stage3_FireBall();
                break;

            case 2:
                anim.SetTrigger("TrainShake");
                break;

            default:
                break;
        }

        onPlay = true;
        patternCount++;
        if (patternCount == 3) { fireBall.spawnCount++; patternCount = 0; }
    }

    public void Stage3_Phase5_Play()
    {
        if (isRage) { return; }

        // Random.Range(0, 2) yields 0 or 1, choosing between the flying version's FireBall_Start
        // and NoAnim states.
        switch (Random.Range(0, 2))
        {
            case 0:
                flyVerAnim.Play("FireBall_Start");
                break;

            case 1:
                flyVerAnim.Play("NoAnim");
                break;

            case 2:
                anim.SetTrigger("TrainShake");
                break;

            default:
                break;
        }
    }

    public void Stage3_Phase5_StartSetting()
    {
        StartCoroutine(Phase5_StartTerm());
    }

    /// <summary>
    /// Sets a 4 s pause, clears rage after 1 s, starts legAttack_V3 and resumes the loop.
    /// </summary>
    private IEnumerator Phase5_StartTerm()
    {

        patternTerm = 4.0f;
        yield return new WaitForSeconds(1.0f);
        isRage = false;
        legAttack_V3.PlayPattern();
        Stage3_AnimEndPoint();
    }

    public void Stage3_AnimEndPoint()
    {
        if (isRage)
        {
            onPlay = false;
            Stage3_RagePattern();
            return;
        }

        onPlay = false;
        StartCoroutine(Stage3_PatternTerm());
    }

    private IEnumerator Stage3_PatternTerm()
    {
        // If a rage began during the wait, Stage3_RagePattern gets another call instead of a new
        // pattern starting.
        yield return new WaitForSeconds(patternTerm);

        if (isRage) 
        { 
            onPlay = false; 
            Stage3_RagePattern(); 
        }

        else { Stage_Play(); }
    }

    public void Stage3_RagePattern()
    {
        // Refuses while a pattern runs or onDeafultPlay is set. A later Stage3_AnimEndPoint call
        // or pattern-term check tries again.
        if (onPlay || onDeafultPlay) { return; }

        switch (phaseCount)
        {
            case 1:
                // The right wall becomes a trigger so it stops blocking bodies during the first
                // rage move.
                phase1_rightWall.isTrigger = true;
                anim.Play("RageMove1");
                break;

            case 3:
                Stage3_Phase3_EndScene();
                break;

            default:
                break;
        }
    }

    private void Stage3_Phase3_EndScene()
    {
        wingAnim.Play("RageSwing");
    }

    private void Stage3_Phase3_EndScene_Fly()
    {
        anim.Play("RageMove3");
    }

    /// <summary>
    /// Only phaseCount 3 has a cutscene; 5 and every other value do nothing.
    /// </summary>
    public void Stage3_PhaseStartCutScene()
    {
        switch (phaseCount)
        {
            case 3:
                StartCoroutine(Phase3_CutScene());
                break;

            case 5:
                break;

            default:
                break;
        }
    }

    private void Stage3_BottomSteam()
    {
        for (int i = 0; i < bottomSteamAnim.Length; i++)
        {
            bottomSteamAnim[i].Play("FlySteam");
        }
    }

    private void Stage3_WingAnim()
    {
        wingAnim.Play("Fly");
    }

    /// <summary>
    /// Reached by name after the phase 3 cutscene. It restores control and colliders, resets the
    /// pause to 1.5 s and restarts the loop.
    /// </summary>
    private void Phase3_Setting()
    {
        player.GetComponent<PlayerMove>().enabled = true;
        player.GetComponent<ShootAngle>().enabled = true;
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].enabled = true;
        }
        anim.Play("Idle2");
        patternTerm = 1.5f;
        Stage_Play();
    }

    private void Stage3_Phase3_EndSetting()
    {
        phase3_Col.isTrigger = true;
    }

    /// <summary>
    /// Public shake entry using shakeAmount for shakeTimer seconds.
    /// </summary>
    public void CamShakeAnim()
    {
        StartCoroutine(cameraShake.Shake(shakeAmount, shakeTimer));
    }

    /// <summary>
    /// Locks the player and colliders. It walks the player right at 4 units/s for 4 s, about 16
    /// units, and plays the object cutscene. It then turns the player around and walks left at 2
    /// units/s for 2.5 s, about 5 units. Finally it plays RageMove2 and walks right for 1.5 s,
    /// about 3 units. Control is not returned here; Phase3_Setting restores it.
    /// </summary>
    private IEnumerator Phase3_CutScene()
    {
        float elapsedTime = 0.0f;

        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].enabled = false;
        }

        player.GetComponent<PlayerMove>().enabled = false;
        player.GetComponent<ShootAngle>().enabled = false;

        // The walk animation is set by hand because PlayerMove is disabled.
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 1);
        yield return new WaitForSeconds(1.0f);
        while (elapsedTime < 4.0f)
        {
            player.transform.position += Vector3.right * 4.0f * Time.deltaTime;
            yield return null;
            elapsedTime += Time.deltaTime;
        }

        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 0);

        objectAnim.Play("Phase3_CutScene");
        yield return new WaitForSeconds(4.0f);
        player.transform.eulerAngles = new Vector2(0, 180.0f);

        elapsedTime = 0.0f;
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 1);

        while (elapsedTime < 2.5f)
        {
            player.transform.position += Vector3.left * 2.0f * Time.deltaTime;
            yield return null;
            elapsedTime += Time.deltaTime;
            
        }
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 0);
        anim.Play("RageMove2");
        yield return new WaitForSeconds(2.0f);

        elapsedTime = 0.0f;
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 1);
        while (elapsedTime <= 1.5f)
        {
            player.transform.position += Vector3.right * 2.0f * Time.deltaTime;
            yield return null;
            elapsedTime += Time.deltaTime;
        }
    }

    private void Stage3_Die()
    {
        flyVersionCtrl.StopPattern();
        flyVersionCtrl.anim.Play("Stage3_Die");
    }

    /// <summary>
    /// The single entry into the pattern loop. It does nothing while a pattern runs, during rage or
    /// after death, so duplicate calls have no effect.
    /// </summary>
    public void Stage_Play()
    {
        if (onPlay) { return; }
        if (isRage) { return; }
        if (isDie) { return; }

        switch (bossStageNumber)
        {
            case 0:
                Stage1_Play();
                break;

            case 1:
                Stage2_Play();
                break;

            case 2:
                Stage3_Play();
                break;

            default:
                break;
        }
    }

    private void Stage_Stop(int stageNumber)
    {
        switch(stageNumber)
        {
            case 0:
                // Stage 1 abandons the running pattern immediately; stages 2 and 3 decide inside
                // their rage handlers.
                if (onPlay) { onPlay = false; }
                Stage1_RagePattern();
                break;

            case 1:
                Stage2_RagePattern();
                break;

            case 2:
                Stage3_RagePattern();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Chooses the stage's death sequence; Take_Damage calls it once curHP reaches 0.
    /// </summary>
    public override void Die()
    {
        switch (bossStageNumber)
        {
            case 0:
                Stage1_Die();
                break;

            case 1:
                Stage2_Die();
                break;

            case 2:
                Stage3_Die();
                break;

            default:
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player")) 
        {
            // In stage 3 the boss deals 10 on first contact.
            if (bossStageNumber == 2 && !isDie)
            {
                other.GetComponent<PlayerStatus>().Hit(10.0f, true);
            }
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (bossStageNumber == 0 && !isDie)
            {
                // Damage repeats every 0.1 s of continuous contact, so one second inside gives
                // about 10 hits of damage each.
                timerBoss += Time.deltaTime;
                if (timerBoss >= 0.1f)
                {
                    timerBoss = 0.0f;
                    other.GetComponent<PlayerStatus>().Hit(damage, false);
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
          
            // Resetting the timer makes a new contact wait a full 0.1 s before its first hit.
            timerBoss = 0.0f;
        }
    }
}
