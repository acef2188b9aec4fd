/*
 * Holds an inspector-editable list of stages; DefaultPatternInfo pairs a name with a GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DefaultPatternInfo
{
    public string name;
    public GameObject script = null;
}

public class StageInfo : MonoBehaviour
{
    public List<Stage> stage = new List<Stage>();
}
