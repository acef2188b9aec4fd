/*
 * Keeps a board on the first child of its PullyObj and tells that pulley whether the player is
 * standing on it.
 */
using UnityEngine;

public class PullyBoardObj : MonoBehaviour
{
    public PullyObj thisPully;
    private Transform pos;

    private void Start()
    {
        pos = thisPully.transform.GetChild(0);
        transform.position = pos.position;
    }
    private void Update()
    {
        transform.position = pos.position;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            Vector3 pos1 = collision.transform.position - transform.position;
            BoxCollider2D coll1 = GetComponent<BoxCollider2D>();
            float offY = coll1.offset.y;
            // A player below the collider offset hits the board from the side or beneath, so it
            // does not count as standing.
            if (pos1.y < offY)
            {
                return;
            }
            thisPully.onPlayer = true;
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            // Any exit by a "Player" clears the flag, whatever its height.
            thisPully.onPlayer = false;
        }
    }
}
