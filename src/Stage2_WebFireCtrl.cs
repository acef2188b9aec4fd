/*
 * Controls one web beam of the boss's web attack. FireWeb activates it, collapses its height and
 * grows it along y for fireTime seconds with its collider on. EndPattern shrinks it in both axes
 * and deactivates it. WebFire sets speed and fireTime before calling FireWeb, and any Player
 * entering the trigger is hit for damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/******************************************************
 * 
 * 웹 파이어 입력 값 받아오고
 * 그걸 컨트롤
 * 
 * *****************************************************/
public class Stage2_WebFireCtrl : MonoBehaviour
{
    #region public
    public bool isMove;
    public float fireTime;
    public float speed;
    public int damage = 40;
    #endregion
    float timer;
    Collider2D col;

    /// <summary>
    /// Holds whichever of Fire or EndWeb was started last, which is the one StopPattern cancels.
    /// </summary>
    private Coroutine curCor;

    private void Start()
    {
        col = GetComponent<Collider2D>();
    }

    public void FireWeb()
    {
        gameObject.SetActive(true);
        // new Vector3(1, 0) also sets z to 0.
        transform.localScale = new Vector3(1, 0);
        curCor = StartCoroutine(Fire());
    }

    public void StopPattern()
    {
        if (curCor != null)
        {
            StopCoroutine(curCor);
            // Only the height is reset; the object stays active and its collider keeps its current
            // state.
            transform.localScale = new Vector3(1, 0);
        }
        
    }

    #region Fire
    IEnumerator Fire()
    {
        col.enabled = true;
        timer = 0;
        while(timer <= fireTime)
        {
            // Height grows by speed per second; with speed 4 and fireTime 1 the web reaches about
            // 4 units in y.
            transform.localScale += new Vector3(0, 1 * Time.deltaTime * speed);
            yield return null;
            timer += Time.deltaTime;
        }

    }

    public void EndPattern()
    {
        curCor = StartCoroutine(EndWeb());
    }

    IEnumerator EndWeb()
    {
        // Runs until y drops below zero, then disables the collider before deactivating the
        // object.
        while(transform.localScale.y >= 0)
        {
            transform.localScale += new Vector3(-1 * Time.deltaTime * speed, -1 * Time.deltaTime *speed);
            yield return null;
        }
        col.enabled = false;
        gameObject.SetActive(false);
    }
    #endregion
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            collision.GetComponent<PlayerStatus>().Hit(damage, true);
        }
    }
}
