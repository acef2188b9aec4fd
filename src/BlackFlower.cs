using UnityEngine;

public class BlackFlower : BlackColor
{
    Animator thisAni;
    bool isAttack;                  // 공격할 수 있는지 확인 해주는 변수
    // Use this for initialization
    void Start()
    {
        thisAni = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// isAttack keeps the attack from restarting every physics step while the player stays inside.
    /// Leaving the trigger rearms it.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        // 만약 컬리선 터치한 객체가 플레이어라면
        if (collision.tag == "Player" && isOn && isAttack == false)
        {
            thisAni.Play("Attack");
            isAttack = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            isAttack = false;
        }
    }

    /// <summary>
    /// Kills the player whatever isOn is, and whether or not the player is still inside the
    /// trigger.
    /// </summary>
    public void EattingPlayer()
    {
        BlackColor black = GetComponent<BlackColor>();
        if(black != null)
        {
            PlayerStatus.instance.Die();
        }
    }
}
