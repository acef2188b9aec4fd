/*
 * Hides the parent of the object that holds this component.
 */
using UnityEngine;
using UnityEngine.UI;
public class CancelButton : MonoBehaviour
{
    public void Cancle()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
