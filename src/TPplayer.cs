/*
 * Teleport trigger that, on the player's first entry, freezes movement and aiming, slides the
 * phase_FIFO image right and then loads sceneName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TPplayer : MonoBehaviour
{
    public Stage3_Boss stage3_Boss;

    public int phaseCount;
    public Transform tpTr;

    public Image phase_FIFO;
    public GameObject[] showRoom, hideRoom;
    public Transform background;
    public CameraMove cameraMove;
    public bool isBossStage;
    public GameObject bossHpbar;
    public Collider2D nextPointCol;

    public float speed;

    bool alreadyUse;

    public bool isFlyVersion;
    public Renderer originRen;
    public Collider2D cols;

    public string sceneName;
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        // alreadyUse makes the trigger fire only once, even if the player enters again during the
        // slide.
        if(other.CompareTag("Player") && !alreadyUse)
        {
            alreadyUse = true;

            other.GetComponent<PlayerMove>().enabled = false;
            other.GetComponent<ShootAngle>().enabled = false;

            StartCoroutine(TP(other.gameObject));
        }
    }

    IEnumerator TP(GameObject player)
    {
        var originPos = phase_FIFO.rectTransform.anchoredPosition;

        // speed must be above zero, or x never reaches 0 and the scene never loads; an image
        // already at x 0 or beyond loads at once, in the same frame the coroutine starts.
        while(phase_FIFO.rectTransform.anchoredPosition.x < 0)
        {
            phase_FIFO.rectTransform.anchoredPosition += Vector2.right * Time.deltaTime * speed;
            yield return null;
        }

        SceneManager.LoadScene(sceneName);
    }
}
