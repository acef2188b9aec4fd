/*
 * White-state springboard: a player touching it at least one unit above its pivot is launched with
 * jumpPower, loses their double jump, and the Jump animation plays.
 */
using UnityEngine;

public class JumpObj : WhiteColor
{
    public float jumpPower;

    private Animator thisAni;

    // Start is called before the first frame update
    void Start()
    {
        thisAni = GetComponent<Animator>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.tag == "Player")
        {
            // Unity still sends collision messages to disabled behaviours, so this check stops the
            // bounce while the object is in another color state.
            if(enabled)
            {
                var pos = collision.transform.position - transform.position;
                if (pos.y < 1f)
                    return;
                PlayerMove p = collision.transform.GetComponent<PlayerMove>();
                if (p == null) return;
                p.Jump(jumpPower, true);
                p.doubleJump = false;
                thisAni = GetComponent<Animator>();
                thisAni.Play("Jump");
            }
        }
    }

    /// <summary>
    /// Gives the signed angle from v1 to v2 in degrees, without wrapping, so the result lies
    /// between -360 and 360.
    /// </summary>
    float GetAngle(Vector2 v1, Vector2 v2)
    {
        float angle = (Mathf.Atan2(v2.y, v2.x) - Mathf.Atan2(v1.y, v1.x)) * Mathf.Rad2Deg;
        return angle;
    }
    /// <summary>
    /// Rotates counterclockwise by degree: (1, 0) rotated by 90 gives (0, 1).
    /// </summary>
    Vector2 RoateVector2(Vector2 pos, float degree)
    {
        float r = degree * Mathf.Deg2Rad;
        float x = Mathf.Sin(r);
        float y = Mathf.Cos(r);

        return new Vector2(pos.x * y - pos.y * x, pos.y* y + pos.x * x);
    }
}
