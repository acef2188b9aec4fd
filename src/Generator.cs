/*
 * A bullet entering this trigger turns the sprite white and switches every listed ColorController
 * to changing. After returnTime seconds the sprite goes black and each child is sent back.
 * isChange blocks new bullets until the return fires.
 */
using UnityEngine;



 

public class Generator : MonoBehaviour

{





   public ColorController[] childs;







   public float returnTime;

   float checkTime;



   bool isChange;



   SpriteRenderer thisRender;

   

   // Start is called before the first frame update

   void Start()

   {

      thisRender = GetComponent<SpriteRenderer>();

   }



   void FixedUpdate()

   {

      if (isChange)

      {

         checkTime += Time.deltaTime;

         // Time.deltaTime inside FixedUpdate gives the fixed step, so a returnTime of 3 is about
         // 150 steps at the default 0.02 s step.
         if (checkTime >= returnTime)

         {

            ReturnChildColor();

            checkTime = 0;

         }

      }

   }



   private void OnTriggerEnter2D(Collider2D collision)

   {

      if (collision.tag == "Bullet" && !isChange)

      {



         ChangeChildColor();





      }



   }



   void ChangeChildColor()

   {





      isChange = true;



      thisRender.color = Color.white;



      foreach (var item in childs)

      {

         item.isBlack = false;

         item.isChange = true;

      }



   }







   void ReturnChildColor()

   {



      thisRender.color = Color.black;



      isChange = false;



      foreach (var item in childs)

      {

         item.isBlack = true;

         item.isReturn = true;

         // This zeroes the child's own returnTime, which is a separate field from this class's
         // returnTime.
         item.returnTime = 0;

      }



   }



}
