/*
 * Spawns the monster prefab every generTime seconds while on is set, up to count monsters in
 * total. Each monster is registered with the TrapWallController that GoUpWall hands in through
 * thisController, so that controller can track how many are alive. Disabling destroys every
 * spawned monster and resets the tally.
 */
using System.Collections.Generic;

using UnityEngine;



 

public class GenerTrapMonster : MonoBehaviour

{

   public float generTime;

   float CheckTime;



   public GameObject monster;



   public bool on;



   List<GameObject> mons = new List<GameObject>();



   public int count=3;



   int checkCount=0;



   [HideInInspector]

   public TrapWallController thisController;



   // Update is called once per frame

   void Update()

   {



      if (on)

      {



         CheckTime += Time.deltaTime;



         if (CheckTime >= generTime)

         {

           

            GenerMon();



            CheckTime = 0;



         }



         // count is not changed in this class, so this branch fires only when count is set to zero
         // or less. It then stops the spawner and lowers this object's walls at once.
         if (count <= 0)

         {

            on = false;

            TrapWallController t_control = GetComponent<TrapWallController>();

            t_control.DownWall();

            }



      }







   }





   void GenerMon()

   {



      // Once the tally reaches count, later timer ticks spawn nothing while on stays true. With
      // count 3, three monsters appear and the spawner then idles.
      if (checkCount >= count)

      {

         return;

      }

      GameObject t_mon = Instantiate(monster, transform.position, Quaternion.identity);



      mons.Add(t_mon);



      // The counter is attached at runtime and linked only when a controller is known; otherwise
      // the monster's death is not counted.
      CountingMonster thisCount = t_mon.AddComponent<CountingMonster>();



      if (thisController != null)

      {

         thisCount.house = thisController;

         thisController.monsterCounting++;

      }



      checkCount++;



   }



   private void OnDisable()

   {

      // The tally resets here, so re-enabling the spawner allows a fresh batch of count monsters.
      checkCount = 0;

      if (mons!=null && mons.Count > 0)

      {



         foreach (var item in mons)

         {

            Destroy(item);

         }

         mons.Clear();







      }



      on = false;



   }



}
