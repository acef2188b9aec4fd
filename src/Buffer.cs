/*
 * Applies a Condition to a living player, reusing an existing component of that type so repeated
 * calls re-run its Init. Because param is always passed on, overrides get 0 instead of their own
 * defaults unless the caller supplies a value.
 */
using UnityEngine;

public class Buffer
{
    //버프 추가 함수
    public static Condition Buff(GameObject target, System.Type buff, float time = 0 , float param = 0)
    {
        PlayerStatus p = target.GetComponent<PlayerStatus>();
        if(p == null || p.die)
        {
            return null;
        }

        Condition b = target.GetComponent(buff) as Condition;
        if (b == null)
        {
            b = target.AddComponent(buff) as Condition;
        }
        b.Init(time, param);

        return b;
    }
}
