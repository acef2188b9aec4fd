/*
 * The stage 1 boss runs a cycle driven by animations. Each time a pattern animation ends,
 * Stage1_AnimEndPoint waits patternTerm in Idle, then Stage1_Play picks a random pattern
 * animation, with more choices as phaseCount grows. Take_Damage updates the HP bar. When HP falls
 * under the next phaseHP_Key fraction, the boss enters rage: it roars, stops its patterns and
 * ignores damage and contact until Stage1_RageEnd applies the rage settings and resumes the cycle.
 * At zero HP, Stage1_Die clears the patterns and their pooled objects and hands off to the scene
 * controller's EndScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage1_Boss : EnemyObject
{
    private int number;

    [Header("Stage -1-")]
    #region PhaseScripts
    [Header("Phase Scripts")]
    public InkBreath inkBreath;
    public HeavyRain heavyRain;
    public Swing swing;
    public TailTower tailTower;

    #endregion

    #region BossInfo
    [Space(20)]
    [Header("Boss Info")]
    public int damage;
    public bool poisonDamage;
    /// <summary>
    /// Fractions of maxHp. Entry phaseCount - 1 is the threshold for the next rage; for example,
    /// with maxHp 1000 and key 0.5, rage starts once curHp is below 500.
    /// </summary>
    public float[] phaseHP_Key;
    public float patternTerm;
    /// <summary>
    /// Each rage increments phaseCount, which widens the random pattern range and switches
    /// HeavyRain to HeavyRain2.
    /// </summary>
    public int phaseCount;
    #endregion

    #region BossStatus
    [Space(20)]
    [Header("Boss Status")]
    public bool onPattern;
    public bool onRage;
    #endregion

    #region BossComponent
    [Space(20)]
    [Header("Boss Component")]
    public Image hpBarImage;
    public Animator boss_Anim;
    public Animator boss_Arm_Anim;

    public AudioSource audioSource;
    #endregion

    #region BossSource
    [Space(20)]
    [Header("Boss Source")]
    public AudioClip roarSound;
    public AudioClip dieSound;
    public AudioClip clearSound;
    public AudioClip rageSound;
    #endregion

    private Stage1_Boss_SceneCtrl sceneCtrl;
    private GameObject player;
    private float timerBoss;

    #region BossRage_Setting

    [Space(20)]
    [Header("Boss Rage_Setting")]
    public float rage_InkBreath_ShootCycleTime = 2.2f;
    public int rage_InkBreath_Count = 5;
    public float rage_InkBreath_ShowLaserTime = 1.5f;
    public float rage_HeavyRain_ShootCycleTime = 1.2f;
    public int rage_HeavyRain_Count = 7;
    #endregion

    public override void OnEnable()
    {
        base.OnEnable();

    }
    public override void Take_Damage(int damage)
    {
        // No damage lands during the rage roar, so a second threshold cannot trigger mid-rage.
        if (isDie || onRage) return;
        base.Take_Damage(damage);

        curHp -= damage;
        // The float casts give a fractional fill, for example 750 / 1000 gives 0.75.
        hpBarImage.fillAmount = (float)curHp / (float)maxHp;

        if (curHp <= 0)
        {
            isDie = true;

            Debug.Log("Die");
            // Reports full progress (100) through Unity's Social API, with no completion callback.
            Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, null);
            Stage1_Die();
            return;
        }

        // Stops raging once the keys are used up: with one key, phaseCount 1 checks key 0, then
        // phaseCount 2 exceeds the length.
        if (phaseHP_Key.Length < phaseCount) return;
        if (curHp >= maxHp * phaseHP_Key[phaseCount - 1]) return;

        // onRage is set before the roar starts so that any damage after this point is ignored.
        onRage = true;
        phaseCount++;

        Stage1_RagePattern();
    }

    protected override void Start()                         
    {
        player = GameObject.FindWithTag("Player");
        sceneCtrl = GetComponent<Stage1_Boss_SceneCtrl>();
        sceneCtrl.StartScene();
    }

    //애니메이션의 마지막 프레임에서 발동되는 코드 (다음 패턴 순환되게 하는 시스템)
    public void Stage1_AnimEndPoint()
    {
        if (onRage)
        {
            // A pattern animation that ends while rage is pending goes to the roar instead of the
            // idle wait.
            onPattern = false;
            Stage1_RagePattern();
        }

        else
        {
            onPattern = false;
            StartCoroutine(Stage1_PatternTerm());
        }
    }

    IEnumerator Stage1_PatternTerm()
    {
        boss_Anim.Play("Stage1_Boss_Idle");
        yield return new WaitForSeconds(patternTerm);

        Stage1_Play();
    }

    void Stage1_Play()
    {
        // Stops the cycle after death, because this coroutine may still be waiting when the boss
        // dies.
        if (isDie) return;
        if (onRage)
        {
            onPattern = false;
            Stage1_RagePattern();
        }
        else
        {
            // The int Range excludes its max: phaseCount 1 yields 1 or 2, and phaseCount 2 adds 3
            // (Swing).
            switch (Random.Range(1, 2 + phaseCount))
            {
                case 1:
                    boss_Anim.Play("InkBreath");
                    break;
                case 2:
                    if(phaseCount == 1)
                    {
                        boss_Anim.Play("HeavyRain");
                    }
                    else
                    {
                    boss_Anim.Play("HeavyRain2");

                    }
                    break;
                case 3:
                    boss_Arm_Anim.Play("Swing");
                    break;
            }

            // Stays true until the animation's end calls Stage1_AnimEndPoint.
            onPattern = true;
        }
    }

    void Stage1_InkBreath()
    {
        inkBreath.PlayPattern();
    }

    void Stage1_HeavyRain()
    {
        heavyRain.PlayPattern();
    }

    void Stage1_TailTower()
    {
        tailTower.PlayPattern();
    }

    #region Rage
    void Stage1_RagePattern()
    {
        boss_Anim.Play("Stage1_RageRoar");
        audioSource.PlayOneShot(rageSound);
        // Running patterns are halted so the rage starts with no leftover attacks.
        inkBreath.StopPattern();
        heavyRain.StopPattern();
        tailTower.StopPattern();
    }

    void Stage1_RageEnd()
    {
        // These values overwrite the pattern scripts' settings, so the faster rage settings stay
        // in effect for the rest of the fight.
        inkBreath.shootCycleTime = rage_InkBreath_ShootCycleTime;
        inkBreath.count = rage_InkBreath_Count;
        inkBreath.showLaserTime = rage_InkBreath_ShowLaserTime;
        heavyRain.shootCycleTime = rage_HeavyRain_ShootCycleTime;
        heavyRain.count = rage_HeavyRain_Count;

        // Cleared before Stage1_AnimEndPoint so that it takes the normal idle-wait path.
        onRage = false;
        tailTower.ReplayPattern();
        Stage1_AnimEndPoint();
    }

    #endregion

    void Stage1_Die()
    {
        audioSource.PlayOneShot(dieSound);
        player.GetComponent<PlayerStatus>().clear = true;

        inkBreath.StopPattern();
        heavyRain.StopPattern();
        tailTower.StopPattern();
        swing.StopPattern();

        // Pooled objects still in the scene are found by tag and returned under their pool keys.
        GameObject[] swings = GameObject.FindGameObjectsWithTag("Swing");
        for (int i = 0; i < swings.Length; i++)
        {
            Singleton<ObjectPool>.Instance.PushToPool("SwingObject", swings[i]);
        }

        GameObject[] tails = GameObject.FindGameObjectsWithTag("TailTower");

        for (int i = 0; i < tails.Length; i++)
        {
            Singleton<ObjectPool>.Instance.PushToPool("Top", tails[i]);
        }

        GameObject[] houses = GameObject.FindGameObjectsWithTag("House");
        for (int i = 0; i < houses.Length; i++)
        {
            Singleton<ObjectPool>.Instance.PushToPool("House", houses[i]);
        }

        sceneCtrl.EndScene();
    }

    //보스 몸체에 대한 콜라이더
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (!isDie && !onRage)
            {
                // timerBoss adds up across frames, so a player who stays inside takes a hit every
                // 0.1 s. The poisonDamage flag is passed to Hit inverted.
                timerBoss += Time.deltaTime;
                if (timerBoss >= 0.1f)
                {
                    timerBoss = 0;
                    other.GetComponent<PlayerStatus>().Hit(damage, !poisonDamage);
                }
            }

        }
    }

    protected override void Update()
    {
        // Keyboard shortcuts: E deals 300 damage on a test boss only, and 1 to 3 start a pattern
        // at once.
        if (isTest && Input.GetKeyDown(KeyCode.E))
        {
            Take_Damage(300);
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            number = 1;
            Stage1_Play();
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            number = 2;
            Stage1_Play();
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            number = 3;
            Stage1_Play();
        }
    }
}
