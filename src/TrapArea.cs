using UnityEngine;



public class TrapArea : MonoBehaviour

{



   TrapWallController thisController;



   // Start is called before the first frame update

   void Start()

   {



      thisController = GetComponent<TrapWallController>();



   }



   private void OnTriggerEnter2D(Collider2D collision)

   {



      if (collision.tag == "Player")



      {



         // Entering the area raises the wall and starts its spawners.
         thisController.GoUpWall();



      }



   }



}
