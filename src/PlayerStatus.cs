/*
 * Tracks the player's health, lives, shield and death. Hit and Heal change hp, HpUpdate tints the
 * sprites by the hp ratio, and Update fades a dead player out before Revive or the game-over
 * window. Start reads life and hp from StaticData. A missing CheckPointManager marks a boss room,
 * where Revive reloads the scene instead of moving to a checkpoint. Picked-up items wait in
 * resItem until a revive reactivates them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerStatus : MonoBehaviour {
    public static PlayerStatus instance;

    bool bossRoom;
    public int life;
    Vector3 startPoint;
    public bool die;
    public int defaultLife = 2;
    public bool invincibility;
    public float deathTime = 1f;
    /// <summary>
    /// Alpha for every player sprite; it falls to 0 during the death fade.
    /// </summary>
    public float colorAlpha = 1f;
    public bool clear;
    public SpriteRenderer[] renderers;
    public SpriteRenderer[] alphaControllRenderers;
    public float maxHp = 100f;
    [SerializeField]
    float hp;
    [HideInInspector]
    public Animator animator;
    public GameObject invinAura;
    public float knockBackTime = 0.3f;
    public float invincibilityTime = 1f;
    AudioSource audio;
    public AudioClip hitAudio;
    public AudioClip deathAudio;

    //카메라컬라이더
    Collider2D camColl;

    PlayerMove player;

    public Text lifeText;

    public BlackInkMove black;

    public SpriteRenderer playerWebRen;
    public Sprite[] web;
    public bool isWeb;

    // 스테이지 내에 있는 아이템 먹으면 죽었을 때 다시 리젠되게 함
    public List<GameObject> resItem;

    public GameObject adsWindow;
    public bool cheat;
    public Image[] StarImage;

    /// <summary>
    /// Shield points absorb damage before hp.
    /// </summary>
    public float shild;
    public string sceneNameAllDieLoading;


    public float Hp {
        get { return hp; }
        // The methods in this class write hp directly rather than through this setter.
        set { hp = Mathf.Clamp(value, 0f, maxHp); }
    }

    // Use this for initialization
    private void Awake() {
        animator = GetComponentInChildren<Animator>();
        audio = GetComponent<AudioSource>();
        camColl = Camera.main.GetComponent<Collider2D>();
        StarUpdate();
        instance = this;
    }

    void Start() {
        StaticData.Instance.GetData(true);
        player = GetComponent<PlayerMove>();
        CheckPointManager managerObj = CheckPointManager.Instance;
        // No CheckPointManager means a boss room; only then is the spawn point recorded.
        bossRoom = managerObj == null ? true : false;
        life = StaticData.Life;
        hp = StaticData.Hp;
        HpUpdate();
        lifeText.text = "X " + life.ToString();
        if (bossRoom) {
            startPoint = transform.position;
        }
        die = false;
    }

    public void HpUpdate() {
        foreach (SpriteRenderer r in renderers) {
            // White scaled by hp / maxHp, so 50 of 100 hp gives a mid grey; alpha comes from
            // colorAlpha.
            Color c = Color.white * (hp / maxHp);
            c.a = colorAlpha;
            r.color = c;
        }
        foreach (SpriteRenderer r in alphaControllRenderers) {
            Color c = r.color;
            c.a = colorAlpha;
            r.color = c;
        }
    }

    /// <summary>
    /// knockBack 기본값 = true
    /// 이 게임에서 데미지 1 당  HP 1에 대응합니다.
    /// 최대 체력은 100 입니다.
    /// </summary>
    /// <param name="damage">적에게 입는 데미지의 양</param>
    /// <param name="knockBack">넉백은 할 것인지</param>
    public void Hit(float damage, bool knockBack = true) {
        // Invincible, dead or cleared players take no hit.
        if (invincibility || die || clear) {
            return;
        }

        // 무적 조건
        if (!cheat) {
            // Shield 10 against damage 30 leaves shild at -20, so hp drops 20 and Shild is
            // removed. Because shild stays negative, later hits go straight to hp.
            if(shild > 0f) {
                shild -= damage;
                if(shild < 0f) {
                    hp = Mathf.Clamp(hp + shild, 0f, maxHp);
                    Destroy(GetComponent<Shild>());
                }
            } else {
                hp = Mathf.Clamp(hp - damage, 0f, maxHp);
            }
        }

        if (hp <= 0f) {
            Die();
        }

        // 죽지 않았다면
        if (knockBack && !die && !isWeb) {
            // Knock-back, brief invincibility and leaving the rope happen even with cheat on. A
            // lethal hit, having set die, skips them, as does a web hold.
            audio.PlayOneShot(hitAudio);
            Buffer.Buff(gameObject, typeof(KnuckBack), knockBackTime, 0f);
            Buffer.Buff(gameObject, typeof(Invincibility), invincibilityTime, 0.5f);
            player.rope = false;    // 로프에 매달린 경우 그만둠
            Destroy(GetComponent<Slow>());
        }

        HpUpdate();
    }

    public void Heal(float heal) {
        hp = Mathf.Clamp(hp + heal, 0, maxHp);
        HpUpdate();
    }
    
    void Update() {
        // Pressing Q deals 30 damage with knock-back.
        if (Input.GetKeyDown(KeyCode.Q)) {
            Hit(30, true);
        }

        if (die) {
            if (colorAlpha > 0f) {
                // The fade lasts deathTime seconds.
                colorAlpha -= Time.deltaTime / deathTime;
                HpUpdate();
            } else {
                if (life > 0) {
                    Debug.Log("revive");
                    Revive();
                } else {
                    // With no lives left, the game stops and adsWindow opens.
                    Time.timeScale = 0f;
                    adsWindow.SetActive(true);
                }
            }
            
        }
    }

    public void AllDie() {
        // Reloads this slot and resets life, hp and stars, keeping the stored stageClear, then
        // loads sceneNameAllDieLoading.
        SaveSystem.ReadData(SaveSystem.currentSaveSlot);
        StaticData.Instance.life = defaultLife;
        StaticData.Instance.hp = maxHp;
        StaticData.Instance.Star = 0;
        SaveSystem.WriteData(SaveSystem.currentSaveSlot, SaveSystem.saveData[SaveSystem.currentSaveSlot].stageClear);
        SceneManager.LoadScene(sceneNameAllDieLoading);
    }

    public void Revive() {
        Condition[] conditions = GetComponents<Condition>();
        // Removes every Condition, last to first, so all buffs and debuffs end.
        for(int i = conditions.Length - 1; i >= 0; i--) {
            Destroy(conditions[i]);
        }
        life--;
        hp = maxHp;

        if (bossRoom) {
            // In a boss room the scene reloads with one fewer life and full hp in StaticData.
            StaticData.Instance.life--;
            StaticData.Instance.hp = maxHp;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        } else {
            colorAlpha = 1f;
            if (CheckPointManager.Instance != null) {
                // The camera collider is off during the teleport, since OnTriggerExit2D kills a
                // player leaving the camera trigger.
                camColl.enabled = false;
                transform.position = CheckPointManager.Instance.currentCheck.position;
                if(black != null) {
                    black.RestartInk(CheckPointManager.Instance.currentCheck.position);
                }
                camColl.enabled = true;
                // Items picked up since the last death come back, and the list is emptied.
                foreach(GameObject obj in resItem) {
                    obj.SetActive(true);
                }
                resItem.Clear();
            } else {
                transform.position = startPoint;
            }
            HpUpdate();
            lifeText.text = "X " + life.ToString();
            player.sturn = false;
            die = false;
            animator.SetBool("Die", false);

            ObjManager managerObj = ObjManager.instance;
            if (managerObj != null) {
                managerObj.ResetObj();
            }
            StaticData.Instance.GetData(false);
            // Shows again the body parts that Die hid.
            ShootAngle.instance.arm.SetActive(true);
            ShootAngle.instance.head.SetActive(true);
            ShootAngle.instance.leftArm.SetActive(true);
            ShootAngle.instance.shootingArm.SetActive(true);
        }
    }

    // 카메라와 부딪히면 빠르게 죽음

    private void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "MainCamera" && !die) {
            Die();
        }
    }

    public void Die() {
        // The guard stops repeat calls from replaying the death sound.
        if (die) {
            return;
        }
        audio.PlayOneShot(deathAudio);
        hp = 0f;
        // sturn blocks PlayerMove input during the fade.
        player.sturn = true;
        die = true;
        animator.SetBool("Die", true);

        ShootAngle.instance.arm.SetActive(false);
        ShootAngle.instance.head.SetActive(false);
        ShootAngle.instance.leftArm.SetActive(false);
        ShootAngle.instance.shootingArm.SetActive(false);
    }

    // 별 UI 업데이트(색깔을 넣어주거나 없애줌)
    public void StarUpdate() {
        // Lights the first Star of three images; Star 2 makes images 0 and 1 white and image 2
        // black.
        for(int i = 0; i < 3; i++) {
            if(i < StaticData.Instance.Star) {
                StarImage[i].color = Color.white;
            } else {
                StarImage[i].color = Color.black;
            }
        }
    }
}
