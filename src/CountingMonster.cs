/*
 * When a spawned monster is disabled, this lowers its trap controller's monster count and sets
 * noMonster once that count drops to zero.
 */
using UnityEngine;



 

public class CountingMonster : MonoBehaviour

{



   public TrapWallController house;

   private void OnDisable()

   {



      if (house != null)

      {

         house.monsterCounting--;



         if (house.monsterCounting <= 0)

         {

            house.noMonster = true;

         }

      }

   }

}
