/*
 * When the player touches this star, StaticData.Instance.Star goes up by one, the star display
 * refreshes and the star is removed.
 */
using UnityEngine;
using UnityEngine.UI;
public class BigStar : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            StaticData.Instance.Star++;
            PlayerStatus.instance.StarUpdate();
            Destroy(this.gameObject);
        }
    }
}
