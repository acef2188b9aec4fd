/*
 * Runs the stage 2 spider boss fight as a loop of animation-driven patterns. Phase1_StartSetting
 * gives control back to the player after the scene controller's intro and enters the loop. In the
 * loop, Stage2_AnimEndPoint idles for patternTerm, Stage2_Play picks the next animation, and each
 * later Stage2_AnimEndPoint call repeats the cycle. Take_Damage lowers HP. When HP crosses the
 * current phaseHP_Key fraction, it raises phaseCount and sets onRage, which blocks damage and
 * diverts the loop into a rage transition until Stage2_OffRage clears it. The Sync methods only
 * start a sound or a pattern script at the moment they are called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage2_Boss : EnemyObject
{
    [Header("Stage -2-")]

    [Header("Phase Scripts")] // Phase Scripts
    public LegAttack legAttack;
    public WebFire webFire;
    public NailAttack nailAttack;
    public SpiderDrop spiderDrop;
    public ShootWeb shootWeb;
    public SpiderSpawn spiderSpawn;

    [Space(20)]
    [Header("Boss Info")]
    public float[] phaseHP_Key;
    public float patternTerm;
    public int phaseCount;

    [Space(20)]
    [Header("Boss Status")]
    public bool onPattern = false;
    public bool onRage = false;

    [Space(20)]
    [Header("Boss Component")]
    public Image hpBarImage;
    public Animator boss_Anim;
    public AudioSource audioSource;
    public AudioClip roarSound;
    public AudioClip screamSound;
    public AudioClip deathSound;
    public AudioClip fireWebSound;

    private Stage2_Boss_SceneCtrl sceneCtrl;
    private GameObject player;
    private int count;

    public GameObject hpBar;
    public Renderer bodySprite;
    public GameObject[] effect;

    public override void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// Damage is ignored while dead or raging. Example with maxHp 1000, phaseHP_Key [0.7, 0.4] and
    /// phaseCount 1: a hit leaving curHp at 690 is below 700, so phaseCount becomes 2 and
    /// Phase2_Setting runs. At 390 it is below 400, so phaseCount becomes 3 and Phase3_Setting
    /// runs. After that, Length 2 &lt; 3 stops any further rage.
    /// </summary>
    public override void Take_Damage(int damage)
    {
        if (isDie || onRage)
            return;
        base.Take_Damage(damage);
        curHp -= damage;
        hpBarImage.fillAmount = (float)curHp / (float)maxHp;
        // Death returns early, so a killing blow does not also start a rage.
        if (curHp <= 0)
        {
            isDie = true;
            Debug.Log("Die");
            Social.ReportProgress("ACHIEVEMENT_ID_STAGE2_CLEAR", 100.0, null);
            Stage2_Die();
            return;
        }

        // Phase 관련
        if (phaseHP_Key.Length < phaseCount)
            return;
        if (curHp >= (maxHp * phaseHP_Key[phaseCount - 1]))
            return;

        onRage = true;
        phaseCount += 1;
        Stage2_RagePattern();
    }

    protected override void Start()
    {
        player = GameObject.FindWithTag("Player");
        bodySprite.enabled = false;
        hpBar.SetActive(false);
        sceneCtrl = GetComponent<Stage2_Boss_SceneCtrl>();
        sceneCtrl.StartScene();
    }

    /// <summary>
    /// A pending rage takes priority over a normal pattern.
    /// </summary>
    void Stage2_Play() // 패턴 재생시켜주는 함수
    {
        if (isDie)
            return;

        if (onRage)
        {
            onPattern = false;
            Stage2_RagePattern();
            return;
        }
        //조건이 안됐으면

        // Normal Pattern
        if (phaseCount == 3)
        {   // phase3은 불렛 plyer채아징

            // In phase 3 every second call plays ShootWeb instead of a random pattern, so the two
            // alternate.
            count++;

            if (count == 2)
            {
                count = 0;
                boss_Anim.Play("ShootWeb");
                onPattern = true;
                return;
            }
        }

        // Integer Random.Range excludes its upper bound. Phase 1 draws 1 to 3 (Nail, Leg, FireWeb)
        // and phase 2 draws 2 to 4 (Leg, FireWeb, SpiderDrop). The -1 makes phase 3 draw only 3 or
        // 4 (FireWeb, SpiderDrop).
        int max = phaseCount == 3 ? -1 : 0;

        switch (Random.Range(phaseCount, 3 + phaseCount + max))
        {
            case 1: boss_Anim.Play("NailRoar"); break;
            case 2: boss_Anim.Play("LegRoar"); break;
            case 3: boss_Anim.Play("FireWeb_Start"); break;
            case 4: boss_Anim.Play("SpiderDrop"); break;
        }

        onPattern = true;
    }


    /// <summary>
    /// phaseCount has already been raised, so 1 means entering phase 2 and 2 means entering phase
    /// 3; any other value does nothing.
    /// </summary>
    void Stage2_RagePattern()
    {
        switch (phaseCount - 1)
        {
            case 1: Phase2_Setting(); break;
            case 2: Phase3_Setting(); break;
        }
    }

    #region 2페이즈 레이지 셋업
    void Phase2_Setting()
    {
        // If a pattern is still running, the rage move waits; Stage2_AnimEndPoint clears onPattern
        // and calls this again.
        if (onPattern)
            return;

        boss_Anim.Play("RageMove1");
    }
    #endregion

    #region 3페이즈 레이지 셋업
    void Phase3_Setting()
    {
        // Phase 3's rage starts at once, even mid-pattern, switching off the spawner and stopping
        // three pattern scripts first.
        spiderSpawn.enabled = false;
        legAttack.StopPattern();
        webFire.StopPattern();
        spiderDrop.StopPattern();
        boss_Anim.Play("RageMove2");
    }
    #endregion

    public void RoarSoundSync()
    {
        audioSource.PlayOneShot(roarSound);
    }

    public void ScreamSoundSync()
    {
        audioSource.PlayOneShot(screamSound);
    }

    void SpiderWebSoundSync()
    {
        audioSource.PlayOneShot(fireWebSound);
    }

    void SpiderDeathSoundSync()
    {
        audioSource.PlayOneShot(deathSound);
    }


    #region 2페이즈 스타트 셋티잉
    void Phase2_Start()
    {
        onPattern = false;
        // Gives a shorter fixed pause between patterns from phase 2 on.
        patternTerm = 2f;

        spiderSpawn.enabled = true;
        // This multiplies, so each call makes the web fire another 20 percent faster.
        webFire.rotSpeed *= 1.2f;
    }
    #endregion

    #region 3페이즈 스타트 셋팅
    void Phase3_Start()
    {
        onPattern = false;
        // Resets the spawner timer before re-enabling it with a 10 second cycle.
        spiderSpawn.timer = 0;
        spiderSpawn.spawnCycleTime = 10;
        spiderSpawn.enabled = true;
    }
    #endregion

    /// <summary>
    /// Reached after each pattern; a pending rage runs at once instead of the idle wait.
    /// </summary>
    public void Stage2_AnimEndPoint()
    {
        if (onRage)
        {
            onPattern = false;
            Stage2_RagePattern();
            return;
        }

        onPattern = false;
        StartCoroutine(Stage2_PatternTerm());
    }

    /// <summary>
    /// Idles for patternTerm seconds, then picks the next pattern, which closes the loop.
    /// </summary>
    IEnumerator Stage2_PatternTerm()
    {
        boss_Anim.Play("stage2_boss_idle");
        yield return new WaitForSeconds(patternTerm);
        Stage2_Play();
    }

    void Stage2_Die()
    {
        // Marks the player as clear before the fight winds down; EndScene later lifts the right
        // wall and opens its collider.
        player.GetComponent<PlayerStatus>().clear = true;

        webFire.StopPattern();
        spiderSpawn.StopPattern();
        spiderDrop.StopPattern();
        shootWeb.StopPattern();

        // SoundMgr.Instance may be absent, so it is only destroyed when present.
        if (SoundMgr.Instance != null)
        {
            SoundMgr.Instance.Destroy();
        }

        boss_Anim.Play("Die"); //애니메이션
        sceneCtrl.EndScene(); //엔드씬
    }

    /// <summary>
    /// Rage stays on, blocking damage and normal patterns, until this is called.
    /// </summary>
    void Stage2_OffRage()
    {
        onRage = false;
    }

    #region Direct Sync
    void Stage2_LegAttackPattern()
    {
        legAttack.PlayPattern();
    }

    void Stage2_NailAttackPattern()
    {
        nailAttack.PlayPattern();
    }

    void Stage2_FireWebPattern()
    {
        webFire.PlayPattern();
    }

    void Stage2_SpiderDropPattern()
    {
        spiderDrop.PlayPattern();
    }

    void Stage2_SpiderSpawnPattern()
    {
        spiderSpawn.PlayPattern();
    }

    void Stage2_ShootWebPattern()
    {
        shootWeb.PlayPattern();
    }

    #endregion
    /// <summary>
    /// Turns back on the player controls that the intro switched off, then starts the first pattern
    /// wait.
    /// </summary>
    void Phase1_StartSetting()
    {
        player.GetComponent<PlayerMove>().enabled = true;
        player.GetComponent<ShootAngle>().enabled = true;
        Stage2_AnimEndPoint();
    }

    void Effect()
    {
        // Activates every effect object; none are turned off here.
        for (int i = 0; i < effect.Length; i++)
        {
            effect[i].SetActive(true);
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
