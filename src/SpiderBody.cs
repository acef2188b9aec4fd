/*
 * Copies the position of the newPos transform onto this object every frame.
 */
using UnityEngine;

public class SpiderBody : MonoBehaviour
{
    public Transform newPos;
    private void Start()
    {
        
    }

    private void Update()
    {
        transform.position = newPos.position;
    }
}
