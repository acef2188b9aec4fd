/*
 * Runs the stage-2 boss web attack. PlayPattern swaps the boss body sprite for this pattern's head
 * and body sprites and fires every web in webs; after rotTime plus fireTime seconds the head
 * starts sweeping. The two sweep coroutines call each other and raise count, so each run makes two
 * sweeps in opposite directions. After the second sweep the webs retract, the head turns back and
 * stage2_Boss is told the pattern ended. StopPattern cancels the running coroutine, restores the
 * sprites and collapses the webs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/******************************************************
 *
 * WebFire을 좌우로 뻗어주는 역할
 * 회전을 off 컨트롤한다
 * 
 * *****************************************************/
public class WebFire : MonoBehaviour
{
    public Stage2_Boss stage2_Boss;

    public GameObject[] webs;
    public float speed;
    public float fireTime;
    public float rotTime = 0.5f;

    public GameObject headObj;
    public float rotSpeed;
    /// <summary>
    /// x is the lowest and y the highest tracked head angle, in degrees, that a sweep runs to.
    /// </summary>
    public Vector2 rotMinMax;

    public SpriteRenderer bodySprite;

    /// <summary>
    /// Number of sweeps done in this run; reset in PlayPattern and checked against 2 to end the
    /// pattern.
    /// </summary>
    private int count;

    /// <summary>
    /// Each sweep starts the next and stores it here, so this is always the latest coroutine.
    /// </summary>
    private Coroutine curCor;

    /// <summary>
    /// Rotation sign for the current sweep: -1 turns toward rotMinMax.x, 1 toward rotMinMax.y.
    /// </summary>
    private float dir;

    // 관리 함수

    #region Play / Stop Pattern
    public void PlayPattern()
    {
        headObj.GetComponent<SpriteRenderer>().enabled = true;
        bodySprite.enabled = true;
        stage2_Boss.bodySprite.enabled = false;

        count = 0;
        curCor = StartCoroutine(FireWeb());
    }

    public void StopPattern()
    {
        if (curCor != null)
        {
            StopCoroutine(curCor);
        }

        headObj.GetComponent<SpriteRenderer>().enabled = false;
        bodySprite.enabled = false;
        stage2_Boss.bodySprite.enabled = true;
        // web의 박스 오프

        for (int i = 0; i < webs.Length; i++)
        {
            // Each web keeps its active state; only its height is collapsed.
            webs[i].GetComponent<Stage2_WebFireCtrl>().StopPattern();
        }

        // Head rotation is reset here, since a stopped sweep can leave it at any angle.
        headObj.transform.eulerAngles = Vector3.zero;

    }
    #endregion

    // Web Fire Main

    #region Web Fire
    // 웹 쏘기
    IEnumerator FireWeb()
    {
        for(int i = 0; i < webs.Length; i++)
        {
            webs[i].GetComponent<Stage2_WebFireCtrl>().speed = speed;
            webs[i].GetComponent<Stage2_WebFireCtrl>().fireTime = fireTime;
            webs[i].GetComponent<Stage2_WebFireCtrl>().FireWeb();
        }

        // Webs grow for fireTime seconds; rotTime is extra wait before the sweep starts.
        yield return new WaitForSeconds(rotTime + fireTime);

        StartRot();
    }
    #endregion
    #region Web Rot

    // 패턴 고르기(반대, 역방향)
    private void StartRot()
    {
        // Integer Random.Range excludes 3, so each of the two sweeps is equally likely to come
        // first.
        switch (Random.Range(1, 3))
        {
            case 1:
                Rot_Opposite();
                break;
            case 2:
                Rot_Reverse();
                break;

        }
    }

    #region Rot_Opposite
    // 반대
    private void Rot_Opposite()
    {
        curCor = StartCoroutine(WebRotate_Oppsite());
    }

    IEnumerator WebRotate_Oppsite()
    {
        count++;

        dir = -1;

        // The angle is tracked by hand from the starting euler z; each frame adds the same step
        // the head was rotated by.
        float curAngle = headObj.transform.rotation.eulerAngles.z;

        // rotSpeed is degrees per frame, not per second: from 0, with rotMinMax.x -60 and rotSpeed
        // 2, the loop runs 31 frames and ends at -62.
        while (curAngle >= rotMinMax.x)
        {
            headObj.transform.RotateAround(headObj.transform.position, new Vector3(0, 0, 1), 
                1 * rotSpeed * dir);

            yield return null;

            curAngle = curAngle + 1 * rotSpeed * dir;
        }

        yield return new WaitForSeconds(1.0f);
        // The second sweep ends the pattern; the first hands over to the other direction.
        if (count >= 2)
        {
            for (int i = 0; i < webs.Length; i++)
            {
                webs[i].GetComponent<Stage2_WebFireCtrl>().EndPattern();
            }

            yield return new WaitForSeconds(1.0f);
            dir = 1;

            // Turns back 2 degrees per frame until the tracked angle passes 0; from -62 that takes
            // 32 frames and ends at 2.
            while (curAngle <= 0)
            {
                headObj.transform.RotateAround(headObj.transform.position, new Vector3(0, 0, 1), 
                    2 * dir);

                yield return null;
                curAngle = curAngle + 2 * dir;
            }
            headObj.GetComponent<SpriteRenderer>().enabled = false;
            bodySprite.enabled = false;
            stage2_Boss.bodySprite.enabled = true;

            yield return new WaitForSeconds(0.5f);
            // Snapping the head to no rotation discards the small overshoot.
            headObj.transform.rotation = Quaternion.identity;
            stage2_Boss.boss_Anim.Play("stage2_boss_idle");
            // Hands control back to the boss.
            stage2_Boss.Stage2_AnimEndPoint();
        }
        else
        {
            Rot_Reverse();
        }
      
    }
    #endregion
    #region Rot_Reverse
    // 역방향
    private void Rot_Reverse()
    {
        curCor = StartCoroutine(WebRotate_Reverse());
    }

    IEnumerator WebRotate_Reverse()
    {
        count++;

        dir = 1;

        // eulerAngles reports 0 to 360, so a head left at -62 by the other sweep reads 298;
        // subtracting 360 brings it back to -62 for the comparison with rotMinMax.y.
        float curAngle = headObj.transform.rotation.eulerAngles.z > 180 ?
            headObj.transform.rotation.eulerAngles.z - 360 :
            headObj.transform.rotation.eulerAngles.z;

        // Runs until the tracked angle exceeds rotMinMax.y, at rotSpeed degrees per frame.
        while (curAngle <= rotMinMax.y)
        {
            headObj.transform.RotateAround(headObj.transform.position, new Vector3(0, 0, 1), 
                1 * rotSpeed * dir);

            yield return null;

            curAngle = curAngle + 1 * rotSpeed * dir;
        }

        yield return new WaitForSeconds(1.0f);
        if (count >= 2)
        {
            for (int i = 0; i < webs.Length; i++)
            {
                webs[i].GetComponent<Stage2_WebFireCtrl>().EndPattern();
            }

            yield return new WaitForSeconds(1.0f);
            dir = -1;

            // The return mirrors the other sweep: 2 degrees per frame downward until the angle
            // goes below 0.
            while (curAngle >= 0)
            {
                headObj.transform.RotateAround(headObj.transform.position, new Vector3(0, 0, 1), 
                    2 * dir);

                yield return null;
                curAngle = curAngle + 2 * dir;
            }
            headObj.GetComponent<SpriteRenderer>().enabled = false;
            bodySprite.enabled = false;
            stage2_Boss.bodySprite.enabled = true;

            yield return new WaitForSeconds(0.5f);
            headObj.transform.rotation = Quaternion.identity;
            stage2_Boss.boss_Anim.Play("stage2_boss_idle");
            stage2_Boss.Stage2_AnimEndPoint();

        }
        else
        {
            Rot_Opposite();
        }

      
    }
    #endregion

    #endregion

}
