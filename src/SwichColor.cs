/*
 * A bullet entering this trigger flips each listed ColorController that is idle. Black ones start
 * changing away from black, and the others start returning to black.
 */
using UnityEngine;



 

public class SwichColor : MonoBehaviour

{



   public ColorController[] childColor;



   void Update()

   {



   }



   private void OnTriggerEnter2D(Collider2D collision)

   {



      if (collision.tag == "Bullet")

      {

         SwichOn();

         return;



      }



   }

   void SwichOn()

   {



      foreach (var item in childColor)

      {

         // Items that are mid-change or mid-return match neither branch, so a hit during a
         // transition leaves them alone.
         if (item.isBlack && !item.isChange && !item.isReturn)

         {



            item.isBlack = false;

            item.isChange = true;





         }

         else if (!item.isBlack && !item.isChange && !item.isReturn)

         {

            item.isBlack = true;

            item.returnTime = 0;

            item.isReturn = true;





         }



      }



   }

}
