/*
 * Returns any collider tagged Coal that enters this trigger to the object pool under the Coal key.
 */
using UnityEngine;

    public class CoalBreak : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D other)
        {
            if(other.tag.Equals("Coal"))
            {
                ObjectPool.Instance.PushToPool("Coal", other.gameObject);
            }
        }
    }
