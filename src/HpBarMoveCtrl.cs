/*
 * Slides an HP bar view: Awake records its home position, OffHpBar lifts it 200 units, ShowHpBar
 * activates it and returns it home, and HideHpBar lifts it away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HpBarMoveCtrl : MonoBehaviour
{
    private Transform tr;
    private Vector2 originPos;

    private void Awake()
    {
        tr = transform;
        originPos = tr.position;
    }

    public void ShowHpBar()
    {
        gameObject.SetActive(true);
        // HpBarView를 아래로 내리는 코루틴 실행
        StartCoroutine(Move(Vector3.down, false));
    }

    public void OffHpBar()
    {
        tr.position += new Vector3(0, 200);
    }

    // hp bar를 끝내는 함수이다
    public void HideHpBar()
    {
        // HpBarView를 위로 올리는 코루틴 실행
        StartCoroutine(Move(Vector3.up));
    }

    /// <summary>
    /// With isShow true it moves along dir at 300 units per second for about one second; with false
    /// it ignores dir and moves toward originPos at 200 units per second until its y matches.
    /// </summary>
    IEnumerator Move(Vector3 dir, bool isShow = true)
    {
        float elapsedTime = 0;

        if (isShow)
        {
            while (elapsedTime < 1f)
            {
                tr.position += dir * 300 * Time.deltaTime;
                yield return null;
                elapsedTime += Time.deltaTime;
            }
        }
        else
        {
            while (tr.position.y != originPos.y)
            {
                tr.position = Vector3.MoveTowards(tr.position, originPos, Time.deltaTime * 200);
                yield return null;
            }
        }
    }
}
