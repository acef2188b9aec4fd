/*
 * Drives one pooled big fireball. On enable it resets HP and flags, grows until it is big, then
 * chases the target set by BigFire. When damage drops HP to zero it shrinks and returns itself to
 * the BigFire pool. The BoomCtrl child reads isBig and isDie to decide whether contact explodes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/******************************************************
 * 
 * 빅 파이어의 움직임과 크기를 관리한다.
 * 
 * *****************************************************/
public class BigFireCtrl : EnemyObject
{
    public float speed;
    public Transform playerTr;
    public bool isMove;
    public bool isBig;

    // OnEnable()
    // HP 초기화
    // 커지는 코루틴 실행
    public override void OnEnable()
    {
        base.OnEnable();
        curHp = maxHp;
        isDie = false;
        isMove = false;
        isBig = false;

        // Growth starts from whatever scale the pooled object kept, so one returned at full size
        // skips straight to moving.
        StartCoroutine(SmallToBig());
    }

    protected override void Update()
    {
        // Chase speed is 30% of speed: with speed 2 the fireball moves 0.6 units per second toward
        // playerTr, which BigFire must set before activation.
        if (!isMove) return;
        // 플레이어 좌표 가기
        transform.position = Vector3.MoveTowards(transform.position,
            playerTr.position, speed * Time.deltaTime * 0.3f);
    }


    #region OnHit
    public override void Take_Damage(int damage)
    {
        if (isDie) return;

        base.Take_Damage(damage);
        curHp -= damage;

        if (curHp <= 0)
        {
            // Setting isDie blocks further damage, and clearing isMove stops the chase so the
            // shrink runs in place.
            isDie = true;
            isMove = false;
            Die();
        }
    }
    // 죽기
    public override void Die()
    {
        StartCoroutine(BigToSmall());
    }
    #endregion

    #region SmallToBig
    // 작은 크기에서 큰 크기
    IEnumerator SmallToBig()
    {
        isBig = false;
        while(transform.localScale.x < 1.3f)
        {
            // Scale grows by half of speed per second; with speed 2 that is 1 unit per second, so
            // growing from 0.05 to 1.3 takes about 1.25 seconds.
            transform.localScale += Vector3.one * speed * 0.5f * Time.deltaTime;
            yield return null;
        }
        isMove = true;
        isBig = true;

    }
    #endregion

    #region BigToSmall
    // 큰 크기에서 작은 크기
    IEnumerator BigToSmall()
    {
        while(transform.localScale.x > 0.05f)
        {
            // Shrinks at the full speed, twice the growth rate, until the x scale is at most 0.05.
            transform.localScale -= Vector3.one * speed * Time.deltaTime;
            yield return null;
        }

        Singleton<ObjectPool>.Instance.PushToPool("BigFire", this.gameObject);
    }
    #endregion
}
