using UnityEngine;

public class BlackColor : ObjColor
{
    public int damage = 10;
    void Start()
    {
        SettingColor();
    }

    /// <summary>
    /// Turns every WhiteColor on this object off and every BlackColor on, subclasses included. This
    /// leaves only black behaviour active.
    /// </summary>
    public override void SettingColor()
    { 
        // 모든 블랙 스크립트를 가져오고
        BlackColor[] pefabBlack = transform.GetComponents<BlackColor>();
        // 모든 화이트 스크립트를 가져온다
        WhiteColor[] pefabWhite = transform.GetComponents<WhiteColor>();
        // 화이트 스크립트를 모두 false 시킨다.
        foreach (WhiteColor white in pefabWhite)
        {
            white.enabled = false;
            white.isOn = false;
        }
        // 그리고 블랙 스크립트는 on 시킨다.
        foreach (BlackColor black in pefabBlack)
        {
            black.enabled = true;
            black.isOn = true;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        // 만약 컬리선 터치한 객체가 플레이어라면
        if (collision.transform.tag == "Player" && isOn)
        {
            // While black, touching the player applies Poison with 0.2 and damage on every physics
            // step of contact.
            Buffer.Buff(collision.gameObject, typeof(Poison),0.2f, damage);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // 만약 컬리선 터치한 객체가 플레이어라면
        if (collision.transform.tag == "Player" && isOn)
        {
            Buffer.Buff(collision.gameObject, typeof(Poison), 0.2f, damage);
        }
    }
}
