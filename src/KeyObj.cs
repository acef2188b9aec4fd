/*
 * A key that, when touched by a "Player", deactivates every object in doors and then hides itself.
 * An empty array just hides the key.
 */
using UnityEngine;

public class KeyObj : MonoBehaviour
{
    public GameObject[] doors;
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.transform.tag == "Player")
        {
            SetDoorOpen();
            gameObject.SetActive(false);
        }
    }

    void SetDoorOpen()
    {
        foreach (GameObject obj in doors)
        {
            obj.SetActive(false);
        }
    }
}
