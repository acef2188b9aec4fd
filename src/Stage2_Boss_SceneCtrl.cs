/*
 * Plays the stage 2 boss intro and outro as coroutines started by the boss. StartScene takes the
 * player's controls, walks the player to the centre, drops the wall and reveals the boss and HP
 * bar. EndScene lifts the right wall and HP bar, then lets the player through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stage2_Boss_SceneCtrl : MonoBehaviour
{
    private Stage2_Boss stage2_Boss;
    private GameObject player;
    private GameObject hpBar;

    public GameObject wall;
    public GameObject rightWall;
    public Collider2D rightCol;

    public CameraShake cameraShake;
    public float amount;
    public float shakeTime;

    /// <summary>
    /// Fetched in Awake so they are ready when the boss's Start calls StartScene.
    /// </summary>
    private void Awake()
    {
        player = GameObject.FindWithTag("Player");
        stage2_Boss = GetComponent<Stage2_Boss>();
        hpBar = stage2_Boss.hpBar;

    }

    public void StartScene()
    {
        StartCoroutine(StartScene_Cor());
    }


    IEnumerator StartScene_Cor()
    {

        player.GetComponent<PlayerMove>().enabled = false;
        player.GetComponent<ShootAngle>().enabled = false;

        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 1f);
        // MoveTowards lands exactly on its target, so the exact x == 0 check ends the walk; at 10
        // units per second a player at x -5 arrives in half a second.
        while (player.transform.position.x != 0)
        {
            player.transform.position = Vector2.MoveTowards(player.transform.position, new Vector2(0, player.transform.position.y), Time.deltaTime * 10f);
            yield return null;
        }
        player.GetComponent<PlayerMove>().ani.SetFloat("speed.x", 0);



        yield return new WaitForSeconds(1f);

        stage2_Boss.ScreamSoundSync(); // 사운드
        CamShake();

        // Lowers the wall to y 0 at 20 units per second, with the same exact-arrival check.
        while (wall.transform.position.y != 0)
        {
            wall.transform.position = Vector2.MoveTowards(wall.transform.position,
                new Vector2(wall.transform.position.x, 0), Time.deltaTime * 20f);
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        player.transform.eulerAngles = new Vector2(0, 180);


        yield return new WaitForSeconds(1f);

        player.transform.eulerAngles = Vector2.zero;

        yield return new WaitForSeconds(2f);

        stage2_Boss.bodySprite.enabled = true;
        stage2_Boss.boss_Anim.Play("StartMove");

        yield return new WaitForSeconds(3f);

        // Player controls stay off here; the boss's Phase1_StartSetting turns them back on.
        hpBar.SetActive(true);
    }

    void CamShake()
    {
        StartCoroutine(cameraShake.Shake(amount, shakeTime));
    }

    public void EndScene()
    {
        StartCoroutine(EndScene_Cor());
    }

    IEnumerator EndScene_Cor()
    {
        yield return new WaitForSeconds(8f);

        float elapsedTime = 0;

        // Over about one second the right wall rises roughly 8 units and the HP bar roughly 100,
        // varying slightly with frame timing.
        while (elapsedTime < 1f)
        {
            rightWall.transform.position += Vector3.up * 8f * Time.deltaTime;
            hpBar.transform.position += Vector3.up * 100f * Time.deltaTime;

            yield return null;
            elapsedTime += Time.deltaTime;
        }

        hpBar.SetActive(false);
        // A trigger collider no longer blocks movement, which opens the right side.
        rightCol.isTrigger = true;
    }

}
