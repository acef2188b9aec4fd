/*
 * Clears the doubleJump flag of a "Player" with a PlayerMove on every physics step that it stays
 * in contact with this collider.
 */
using UnityEngine;

public class CheckJump : MonoBehaviour
{
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            PlayerMove player1 = collision.transform.GetComponent<PlayerMove>();
            if (player1 != null)
            {
                player1.doubleJump = false;
            }
        }
    }
}
