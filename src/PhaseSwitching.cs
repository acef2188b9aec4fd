/*
 * Holds a BossMgr reference and show and hide phase numbers.
 */
using UnityEngine;

public class PhaseSwitching : MonoBehaviour
{
    public BossMgr bossMgr;
    public int showPhase,hidePhase;

    private void Switching()
    {
        
    }
}
