/*
 * A saw that spins by rotateSpeed degrees per frame, with rotateWay reversing the spin at start.
 * When isStay is false it also slides along x by moveSpeed per frame around its start.
 */
using UnityEngine;

public class SawObj : MonoBehaviour
{ 
    public bool isStay;
    public bool rotateWay;
    public float rotateSpeed;
    public float moveRange;
    [Range(-1,1)]
    public float moveSpeed;

    private Vector2 centerPos;
    private Vector2 newPos;

    private void Start()
    {
        centerPos = transform.position;
        if (rotateWay)
        {
            rotateSpeed *= -1;
        }
    }

    private void Update()
    {
        if(isStay == true)
        {
            transform.Rotate(new Vector3(0, 0, rotateSpeed));
        }
        else
        {
            MoveSaw();
        }
    }
    void MoveSaw()
    {
        transform.Rotate(new Vector3(0, 0, rotateSpeed));
        newPos = transform.position;
        
        newPos.x += moveSpeed;
        transform.position = newPos;
        float dis = Vector2.Distance(centerPos, newPos);
        if (dis > moveRange)
        {
            // Spin and slide reverse together, so the spin direction keeps matching the travel
            // direction after each turn past moveRange.
            rotateSpeed *= -1;
            moveSpeed *= -1;
        }
    }

}
