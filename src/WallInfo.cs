/*
 * Component holding four boolean flags, one for each side, on the GameObject it is attached to.
 */
using UnityEngine;

public class WallInfo : MonoBehaviour {
    public bool top;
    public bool bottom;
    public bool right;
    public bool left;
}
