/*
 * Its Start and Update are empty, so the component has no behaviour.
 */
using UnityEngine;

public class Phase1_Jump : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
