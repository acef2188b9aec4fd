/*
 * While the player stays in this trigger, casts a ray from here toward the player that skips only
 * the Cam layer, then walks through the hits and logs any that are the player.
 */
using UnityEngine;



 

public class FindPlayer : MonoBehaviour

{

   private void OnTriggerStay2D(Collider2D collision)

   {

      if (collision.tag == "Player")



      {



         // The second argument is the ray direction, from here toward the player.
         RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, collision.transform.position - transform.position, 100f, ~(1 << LayerMask.NameToLayer("Cam")));



         foreach (var item in hits)

         {

            BlackColor t_black = item.transform.GetComponent<BlackColor>();



            // An active BlackColor anywhere in the hit list ends the scan, so a player entry after
            // it is never logged.
            if (t_black != null && t_black.isOn)

            {

               return;

            }

            if (item.transform.tag == "Player")

            {

               Debug.Log("Player");

            }



         }

      }



      return;

   }

}
