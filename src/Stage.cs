/*
 * Serializable data for a stage: boss maximum HP, phase HP keys, and pattern entries pairing a
 * name with a GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class PatternInfo
{
    public string name;
    public GameObject script;
}

[Serializable]
public class Stage
{
    public string stage;
	public int	  bossMaxHP;
    public int[]  bossPhaseHP_key;
    public int	  patternCount;
    public PatternInfo[] PatternInfo;
    public DefaultPatternInfo[] defaultPatternInfo;
}
