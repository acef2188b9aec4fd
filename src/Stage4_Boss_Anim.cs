/*
 * Plays the stage 4 ending once Stage4_Boss calls Start_EndScene. Two coroutines run side by side:
 * PlayerStop freezes the player's controls, while EndScene swaps the boss sprite for an ending
 * boss and steps through timed animations, sounds and moves. Along the way the live player walks
 * to x -2 and is replaced by an ending player, and the pair walk off left. Two UI images then fade
 * in one after the other before the credit call and the load of scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Stage4_Boss_Anim : MonoBehaviour
{
    public Stage4_Boss stage4_Boss;
    public GameObject boss;
    public GameObject endingBoss;
    public Animator endingAnim;
    public SpriteRenderer endingBossRen;
    public GameObject lightEffect;
    private Animator boss_Anim;
    public GameObject head;
    public GameObject paint;
    private Transform playerTr;
    private GameObject player;
    public GameObject playerHead;
    public GameObject[] playerArm;
    public GameObject playerRealArm;
    public GameObject playerCanvas;
    public GameObject endingPlayer;
    public Animator endingPlayerAnim;
    public GameObject wing;
    public GameObject inkEnd;
    public Animator inkEndAnim;
    public GameObject playerBullet;
    public Transform spawnTr;
    public GameObject inkCol;
    public GameObject door;
    public Image endImage;
    public Image creditImage;
    public AudioSource audioSource;
    public AudioClip lightSound;
    float angle;

    private void Start()
    {
        player = GameObject.FindWithTag("Player");
        playerTr = player.transform;
    }

    
    void Show_Head() => head.SetActive(true);
    void Hide_Head() => head.SetActive(false);
    void Show_Paint() => paint.SetActive(true);
    void Hide_Paint() => paint.SetActive(false);

    public void Start_EndScene() 
    {
        playerCanvas.SetActive(false);
        stage4_Boss.arm.SetActive(false);
        stage4_Boss.boss_Anim.Play("Boss_Idle");
        StartCoroutine(PlayerStop());
        StartCoroutine(EndScene());
        
    }

    IEnumerator PlayerStop() 
    {
        // sturn is set and the idle clip plays at once. The movement and aiming components are
        // disabled only after 1 second.
        player.GetComponent<PlayerMove>().sturn = true;
        player.GetComponent<PlayerMove>().ani.Play("pc_idle");
        yield return new WaitForSeconds(1f);
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 0f);
        player.GetComponent<PlayerMove>().enabled = false;
        player.GetComponent<ShootAngle>().enabled = false;
        playerHead.SetActive(false);
        for (int i = 0; i < playerArm.Length; i++) 
        {
            playerArm[i].SetActive(false);
        }
        playerRealArm.SetActive(true);

        // Turns the player toward x -2, where PlayerMove_OnBossSky later walks them: y 180 if they
        // are right of -2, else 0.
        float dir = playerTr.position.x > -2 ? 180f : 0f;
        player.transform.eulerAngles = new Vector3(0, dir, 0);
    }

    IEnumerator EndScene() 
    {
        yield return new WaitForSeconds(0.5f);
        boss.GetComponent<SpriteRenderer>().enabled = false;
        // The ending boss takes the boss's x but keeps its own y.
        endingBoss.transform.position = new Vector3(boss.transform.position.x, endingBoss.transform.position.y);

        float dir = boss.transform.eulerAngles.y != 0 ? 0f : 0f;
        endingBoss.transform.eulerAngles = new Vector3(0, dir);
        endingBoss.SetActive(true);
        stage4_Boss.head.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        endingAnim.Play("Boss_Pain");

        yield return new WaitForSeconds(2f);
        endingAnim.Play("Boss_Rise");
        // PlayerMove_OnBossSky starts here and runs alongside the ending boss sliding to x 0 at 2
        // units per second.
        PlayerMove();

        while (endingBoss.transform.position.x != 0) 
        {
            endingBoss.transform.position = Vector3.MoveTowards(endingBoss.transform.position, new Vector3(0, endingBoss.transform.position.y), 2 * Time.deltaTime);
            yield return null;
        }

        yield return new WaitForSeconds(1.2f);

        audioSource.PlayOneShot(lightSound);

        yield return new WaitForSeconds(0.8f);
        lightEffect.SetActive(true);
        yield return new WaitForSeconds(2f);
        lightEffect.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        endingAnim.Play("Boss_Fall");
        // The fall animation and the whitening of the ending boss start together. BossWhiteColor
        // adds a step of 0.1 times the first frame's deltaTime each frame until red reaches 1.
        WhiteColor();

        yield return new WaitForSeconds(2f);
        endingPlayerAnim.Play("Pc_Walk");
        // The ending player walks to x 0 at 1.5 units per second before the hug animations.
        while (endingPlayer.transform.position.x != 0) 
        {
            endingPlayer.transform.position = Vector3.MoveTowards(endingPlayer.transform.position, new Vector3(0, endingPlayer.transform.position.y), 1.5f * Time.deltaTime);
            yield return null;
        }

        endingPlayerAnim.Play("Pc_Idle");
        yield return new WaitForSeconds(0.5f);
        endingPlayerAnim.Play("Pc_Hug");
        endingAnim.Play("Boss_Hug");

        yield return new WaitForSeconds(0.5f);
        inkEnd.SetActive(true);
        inkEndAnim.Play("Ink_End");

        yield return new WaitForSeconds(1f);
        endingPlayerAnim.Play("Pc_HugShot");

        yield return new WaitForSeconds(0.7f);
        inkCol.SetActive(true);
        // A new player bullet is instantiated rather than pooled, placed at spawnTr's position and
        // rotation.
        GameObject bullet = Instantiate(playerBullet);
        bullet.transform.position = spawnTr.position;
        bullet.transform.eulerAngles = spawnTr.eulerAngles;

        yield return new WaitForSeconds(1f);
        endingAnim.Play("Boss_WakeUp");
        endingPlayerAnim.Play("Pc_WakeUp");

        yield return new WaitForSeconds(1f);
        // Both characters walk left at 1.8 units per second for about 10 seconds while the white
        // fade begins. The door rises 2 seconds later.
        endingBoss.transform.position = new Vector3(endingBoss.transform.position.x+1, -2.55f);
        endingPlayer.transform.eulerAngles = new Vector2(0, 180);
        endingAnim.Play("Boss_Walk");
        endingPlayerAnim.Play("Pc_Walk");
        PanelFaidOut();
        MoveTogether();
        yield return new WaitForSeconds(2f);
        DoorMove();
    }

    #region 화면 하얀색으로 점차 밝아짐, 검은색으로 점차 밝아짐
    void PanelFaidOut() 
    {
        StartCoroutine(WhitePanel());
    }

    IEnumerator WhitePanel() 
    {
        // Alpha rises by 0.3 per second, so from 0 it takes a little over 3.3 seconds to pass 1.
        // Then there are 2 more seconds before the credit image fades.
        while (endImage.color.a <= 1) 
        {
            endImage.color += new Color(0, 0, 0, 0.3f * Time.deltaTime);
            yield return null;
        }
        yield return new WaitForSeconds(2f);
        PanelFaindIn();
    }

    void PanelFaindIn() 
    {
        StartCoroutine(BlackPanel());
    }

    IEnumerator BlackPanel() 
    {
        // The credit image fades at 0.45 per second, about 2.2 seconds from 0. Then the credit
        // video call runs and scene 0 loads.
        while (creditImage.color.a <=1) 
        {
            creditImage.color += new Color(0, 0, 0, 0.45f * Time.deltaTime);
            yield return null;
        }
        VideoPlay.PlayingCredit();
        SceneManager.LoadScene(0);
    }

    #endregion

    void MoveTogether() => StartCoroutine(EndMove());

    IEnumerator EndMove()
    {
        float elapsedTimer = 0f;
        // elapsedTimer grows after each yield, so the first frame's step is not counted. Movement
        // lasts roughly 10 seconds, about 18 units.
        while (elapsedTimer <= 10f)
        {
            endingBoss.transform.position += Vector3.left * 1.8f * Time.deltaTime;
            endingPlayer.transform.position += Vector3.left * 1.8f * Time.deltaTime;
            yield return null;
            elapsedTimer += Time.deltaTime;
        }
    }

    void DoorMove() => StartCoroutine(doorOpen());

    
    IEnumerator doorOpen() 
    {
        float elapsedTimer = 0f;
        // The door rises about 2 units over roughly one second.
        while (elapsedTimer <= 1f)
        {
            door.transform.position += Vector3.up * 2f * Time.deltaTime;
            yield return null;
            elapsedTimer += Time.deltaTime;
        }
    }

    void PlayerMove() => StartCoroutine(PlayerMove_OnBossSky());

    IEnumerator PlayerMove_OnBossSky() 
    {
        float dir = playerTr.position.x > -2 ? 180f : 0f;
        player.transform.eulerAngles = new Vector3(0, dir, 0);
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 1f);

        // Walks the live player to x -2 at 1.5 units per second with the walk parameter at 1. Half
        // a second after arriving, it is hidden and endingPlayer is shown in its place.
        while (playerTr.position.x != -2) 
        {
            playerTr.position = Vector3.MoveTowards(playerTr.position, new Vector3(-2, playerTr.position.y), 1.5f * Time.deltaTime);
            yield return null;
        }
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 0f);
        yield return new WaitForSeconds(0.5f);
        player.transform.eulerAngles = Vector3.zero;

        player.SetActive(false);
        endingPlayer.SetActive(true);

    }

    void WhiteColor() => StartCoroutine(BossWhiteColor());
    IEnumerator BossWhiteColor() 
    {

        float colorNum = 0.1f * Time.deltaTime;
        while (endingBossRen.color.r < 1) 
        {
            endingBossRen.color += new Color(colorNum, colorNum, colorNum, 1);
            yield return null;            
        }
        
    }
}
