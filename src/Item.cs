using UnityEngine;

/// <summary>
/// Removes this pickup as soon as an object tagged Player enters its trigger.
/// </summary>
public class Item : MonoBehaviour
{
    void Start()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Destroy(this.gameObject);
            return;
        }
    }
}
