/*
 * Sets the boss HP from hpKey for the chosen phase; phaseNumber is 1-based, so phase 2 reads
 * hpKey[1].
 */
using UnityEngine;

public class SelectPhase : MonoBehaviour
{
    public int phaseNumber;
    public BossMgr bossMgr;
    public int[] hpKey;
    public Transform[] phaseStart_PlayerPos;
    Transform playerSpawnTr;

    void Start()
    {
    }

    private void Phase1_Start_Setting()
    {
        bossMgr.curHp = hpKey[phaseNumber - 1];
    }
}
