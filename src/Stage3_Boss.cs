/*
 * Runs the stage 3 boss from three starting points, phaseCount 1, 3 or 5, each set up in Start
 * with its own intro and HP. Stage3_Play dispatches on phaseCount to that phase's pattern picker.
 * Stage3_AnimEndPoint waits patternTerm before calling Stage3_Play again, forming the pattern
 * loop. Take_Damage raises phaseCount and sets onRage when HP falls below the current phaseHP_Key
 * fraction. Stage3_RagePattern then runs the transition for the new phase, deferred while
 * onPattern or onDeafultPattern is set. The scene controller on the same object plays the
 * cutscenes and works on this class's player, HP bar and renderers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage3_Boss : EnemyObject
{
    [Header("Stage -3-")]

    [Header("Phase Scripts")] // Phase Scripts
    public LegDrop legDrop;
    public ShootCoal shootCoal;
    public FireBall fireBall;
    public TrainShake trainShake;
    public LegAttack_v3 legAttack_V3;

    [Space(20)]
    [Header("Boss Info")]
    public float[] phaseHP_Key;
    public int damage;
    public bool poisonDamage;
    public float patternTerm;
    public int phaseCount;

    [Space(20)]
    [Header("Boss Status")]
    public bool onPattern = false;
    public bool onRage = false;
    public bool onDeafultPattern;

    [Space(20)]
    [Header("Boss Component")]
    public Image hpBarImage;
    public Animator boss_Anim;
    public Animator boss_Wing_Anim;
    public Animator boss_WingVer_Anim;
    public CameraShake cameraShake;
    public FlyVersionCtrl flyVersionCtrl;

    private Stage3_Boss_SceneCtrl sceneCtrl;
    public GameObject player;
    public GameObject hpBar;


    public int patternCount;

    public float shakeAmount = 0.2f;
    public float shakeTimer = 1.3f;

    public Collider2D testWingCol;

    public GameObject audioMgr;

    public override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void Start()
    {
        sceneCtrl = GetComponent<Stage3_Boss_SceneCtrl>();

        // Only phaseCount 1, 3 and 5 get setup here; any other value skips it.
        switch (phaseCount)
        {
            case 1:

                // An audio manager is created only if none exists already. The stage number is set
                // on the prefab first, so the new instance's Awake picks stage 3's music.
                if (GameObject.FindWithTag("AudioMgr") == null)
                {
                    audioMgr.GetComponent<SoundMgr>().stageNumber = 3;
                    Instantiate(audioMgr);
                }

                // The boss starts hidden; the scene controller re-enables these renderers later.
                for (int i = 0; i < rens.Length; i++)
                {
                    rens[i].enabled = false;
                }
                sceneCtrl.Phase1_StartScene();
                break;
            case 3:
                hpBar.GetComponent<HpBarMoveCtrl>().OffHpBar();
                // The wing collider stays off until the phase 3 cutscene ends and re-enables it.
                testWingCol.enabled = false;
                for (int i = 0; i < rens.Length; i++)
                {
                    rens[i].enabled = false;
                }
                sceneCtrl.Phase3_Start();
                // HP is set directly for a fight that begins mid-way; if maxHp were 2000, the bar
                // would show 65 percent.
                curHp = 1300;
                hpBarImage.fillAmount = (float)curHp / (float)maxHp;
                break;
            case 5:
                hpBar.GetComponent<HpBarMoveCtrl>().OffHpBar();
                curHp = 990;
                hpBarImage.fillAmount = (float)curHp / (float)maxHp;
                break;
        }
    }

    public override void Take_Damage(int damage)
    {
        if (isDie || onRage)
            return;
        base.Take_Damage(damage);
        curHp -= damage;
        hpBarImage.fillAmount = (float)curHp / (float)maxHp;

        if (curHp <= 0)
        {
            isDie = true;
            Debug.Log("Die");
            Social.ReportProgress("ACHIEVEMENT_ID_STAGE3_CLEAR", 100.0, null);
            Stage3_Die();
            return;
        }

        // The phase check reads phaseHP_Key[phaseCount - 1]. With phaseCount 3 it needs at least
        // three entries, or this guard skips rage for that phase.
        if (phaseHP_Key.Length < phaseCount)
            return;
        if (curHp >= (maxHp * phaseHP_Key[phaseCount - 1]))
            return;

        onRage = true;
        phaseCount += 1;
        Stage3_RagePattern();
    }

    public void Stage3_Play() // 패턴 재생시켜주는 함수
    {
        if (isDie)
            return;

        if (onRage)
        {
            onPattern = false;
            Stage3_RagePattern();
            return;
        }
        //조건이 안됐으면

        switch (phaseCount)
        {
            // phaseCount 2 or 4 has no case, so nothing plays for it.
            case 1: Stage3_Phase1_Play(); break;
            case 3: Stage3_Phase3_Play(); break;
            case 5: Stage3_Phase5_Play(); break;
        }
    }

    #region 모든 페이즈

    #region 죽었을때
    /// <summary>
    /// Stops the music, marks the player clear, stops the fly pattern, freezes controls and walks
    /// the player to the centre.
    /// </summary>
    void Stage3_Die()
    {
        if (SoundMgr.Instance != null)
        {
            SoundMgr.Instance.Destroy();
        }


        player.GetComponent<PlayerStatus>().clear = true;
        flyVersionCtrl.StopPattern();
        player.GetComponent<PlayerMove>().enabled = false;
        player.GetComponent<ShootAngle>().enabled = false;
        boss_WingVer_Anim.Play("Stage3_Die");

        StartCoroutine(End_Player_Move());
    }

    IEnumerator End_Player_Move()
    {
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 1f);

        // Uses the same exact-arrival loop as the stage 2 intro, but slower at 2 units per second.
        while (player.transform.position.x != 0)
        {
            player.transform.position = Vector3.MoveTowards(player.transform.position,
                new Vector2(0, player.transform.position.y), Time.deltaTime * 2f);
            yield return null;
        }

        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 0);
    }
    #endregion

    #endregion

    #region 1페이즈 전용

    void Stage3_Phase1_Play()
    {
        if (isDie)
            return;

        if (onRage)
        {
            onPattern = false;
            Stage3_RagePattern();
            return;
        }
        //조건이 안됐으면

        switch (patternCount)
        {
            // patternCount cycles 0, 1, so LegDrop and ShootCoal take turns.
            case 0: Stage3_Phase1_LegDrop(); break;
            case 1: Stage3_Phase1_ShootCoal(); break;
        }
        onPattern = true;

        patternCount++;
        if (patternCount == 2)
            patternCount = 0;
    }

    #endregion

    #region 3페이즈 전용
    void Stage3_Phase3_Play()
    {
        if (onRage)
            return;

        switch (patternCount)
        {
            // Each cycle is FireBall, FireBall, TrainShake. After the third, fireBall.spawnCount
            // grows by one but caps at 5, so 4 becomes 5 and then stays 5.
            case 0:
                Stage3_Phase3_FireBall();
                break;
            case 1:
                Stage3_Phase3_FireBall();
                break;
            case 2:
                // TrainShake goes through an animator trigger rather than calling a pattern script
                // directly.
                boss_Anim.SetTrigger("TrainShake");
                break;
        }
        onPattern = true;
        patternCount++;

        if (patternCount == 3)
        {
            fireBall.spawnCount++;
            if (fireBall.spawnCount >= 5)
                fireBall.spawnCount = 5;
            patternCount = 0;
        }
    }
    #endregion

    #region 5페이즈 전용
    public void Stage3_Phase5_Play()
    {
        if (onRage)
            return;

        // Picks 0, 1 or 2 uniformly; unlike the other phases, onPattern is not set here.
        switch (Random.Range(0, 3))
        {
            case 0:
                boss_WingVer_Anim.Play("FireBall_Start"); break;
            case 1:
                boss_WingVer_Anim.Play("NoAnim"); break;
            case 2:
                boss_WingVer_Anim.Play("EyeAttack_Start"); break;
        }
    }

    public void Stage3_Phase5_StartSetting() //패턴 시작시 대기시간 설정함수
    {
        StartCoroutine(Phase5_StartTerm());
    }

    /// <summary>
    /// Rage is cleared only after the one-second wait, so damage stays blocked until then. The leg
    /// attack then starts and the pattern loop begins with 4-second gaps.
    /// </summary>
    IEnumerator Phase5_StartTerm()
    {
        patternTerm = 4f;
        yield return new WaitForSeconds(1f);
        onRage = false;
        legAttack_V3.PlayPattern();
        Stage3_AnimEndPoint();
    }

    #endregion

    #region Scene controller 에서 Phase3을 끝내기위한 함수 호출
    public void Stage3_EnterBossRoom() //몸통 내려오게하기
    {
        // Only a phase 3 boss reacts; other phases ignore the call.
        switch (phaseCount)
        {
            case 3:
                sceneCtrl.Phase3_Start();
                break;
        }
    }
    #endregion

    #region ==패턴끝!!!!!==
    /// <summary>
    /// A pending rage runs here instead of the next wait.
    /// </summary>
    public void Stage3_AnimEndPoint()
    {
        if (onRage)
        {
            onPattern = false;
            Stage3_RagePattern();
            return;
        }

        onPattern = false;
        StartCoroutine(Stage3_PatternTerm());
    }

    IEnumerator Stage3_PatternTerm()
    {
        // Only phase 1 returns to the Idle animation between patterns.
        if (phaseCount == 1)
            boss_Anim.Play("Idle");
        yield return new WaitForSeconds(patternTerm);
        Stage3_Play();
    }
    #endregion

    void Stage3_TrainWingAnimSync()
    {
        boss_Wing_Anim.Play("TrainSwing");
    }

    #region Rage Patterns
    /// <summary>
    /// A rage is deferred while a pattern runs; Stage3_AnimEndPoint clears onPattern and retries.
    /// </summary>
    void Stage3_RagePattern()
    {
        if (onPattern || onDeafultPattern)
            return;

        // phaseCount was just raised: 2 ends phase 1, 3 starts phase 3 combat, and 4 starts the
        // phase 3 ending.
        switch (phaseCount - 1)
        {
            case 1: Phase1_EndSetting(); break;
            case 2: Phase3_Setting(); break;
            case 3: Phase3_EndScene_Start(); break;

        }
    }

    void Phase1_EndSetting()
    {
        sceneCtrl.Phase1_EndScene();
    }


    void Phase3_EndScene_Start()
    {
        sceneCtrl.Phase3_CoalSpawnEnd();
        // Coal spawning is stopped before the player is marked clear.
        player.GetComponent<PlayerStatus>().clear = true;
        boss_Wing_Anim.Play("RageSwing");
    }

    /// <summary>
    /// Ends the rage, returns the controls the phase 3 cutscene took and plays the first pattern at
    /// once, with later ones 1.5 seconds apart.
    /// </summary>
    void Phase3_Setting()
    {
        onRage = false;

        player.GetComponent<PlayerMove>().enabled = true;
        player.GetComponent<ShootAngle>().enabled = true;
        boss_Anim.Play("Idle2");
        patternTerm = 1.5f;
        Stage3_Play();
    }
    #endregion

    #region Patterns
    void Stage3_Phase1_LegDrop()
    {
        legDrop.PlayPattern();
    }

    void Stage3_Phase1_ShootCoal()
    {
        shootCoal.PlayPattern();
    }

    void Stage3_Phase3_FireBall()
    {
        fireBall.PlayPattern();
    }
    void Stage3_Phase3_TrainShake()
    {
        trainShake.PlayPattern();
    }
    #endregion

    public void CamShakeAnim()
    {
        // Shake strength and length come from shakeAmount and shakeTimer, 0.2 and 1.3 by default.
        StartCoroutine(cameraShake.Shake(shakeAmount, shakeTimer));
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Contact only hurts while the boss is alive and not raging; Hit's second argument is
        // passed as the inverse of poisonDamage.
        if (other.tag.Equals("Player") && !isDie && !onRage)
        {
            other.GetComponent<PlayerStatus>().Hit(damage, poisonDamage ? false : true);
        }
    }

    protected override void Update()
    {

        // On a test boss, pressing E deals 300 damage directly.
        if (isTest && Input.GetKeyDown(KeyCode.E))
        {
            Take_Damage(300);
        }
    }
}
