/*
 * Calls AddForceX(0f) on a colliding "Player" that has a PlayerMove.
 */
using UnityEngine;

public class RigidControll : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            PlayerMove player1 = collision.transform.GetComponent<PlayerMove>();
            if (player1 == null)
                return;
            player1.AddForceX(0f);
        }
    }
}
