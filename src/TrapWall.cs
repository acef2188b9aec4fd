/*
 * Moves one wall segment 0.5 units per frame with a random sideways jitter, driven by the isUp and
 * isDown flags that TrapWallController sets. While rising, it keeps the player stunned through
 * sturn. At the top it marks the controller up, and back at its start height it clears isOn and
 * the controller's isUp. Disabling after Start clears every flag and releases the player.
 */
using UnityEngine;



 

public class TrapWall : MonoBehaviour

{





   public bool isUp;



   public bool isDown;



   public bool isOn;





   public float maxY;



   float startY;





   PlayerMove player;





   [HideInInspector]

   public TrapWallController thisControll;

   bool startOn;

   // Start is called before the first frame update

   void Start()

   {





      startY = transform.position.y;



      // PlayerStatus.instance must already exist when Start runs.
      player = PlayerStatus.instance.transform.GetComponent<PlayerMove>();



      startOn = true;

   }



   // Update is called once per frame

   void Update()

   {



      if (isUp)

      {



         MoveUp();



      }

      if (isDown)

      {



         MoveDown();





      }



   }



   void MoveUp()



   {



      isOn = true;



      player.sturn = true;



      // The check runs before the move, so the wall takes one more step: with startY 0 and maxY 3,
      // it stops at 3.5.
      if (transform.position.y >= startY + maxY)

      {

         isUp = false;



         thisControll.isUp = true;



         player.sturn = false;

      }



      float t_random = Random.Range(-0.1f, 0.1f);



      // The x jitter is never undone, so sideways offsets add up over the whole move.
      transform.Translate(t_random, 0.5f, 0f);





   }





   void MoveDown()

   {





      // As with rising, the final step still runs, so the wall can end up to 0.5 below startY.
      if (transform.position.y <= startY)



      {

         isDown = false;

         isOn = false;





         thisControll.isUp = false;





         player.sturn = false;

      }





      float t_random = Random.Range(-0.1f, 0.1f);



      transform.Translate(t_random, -0.5f, 0f);









   }



   private void OnDisable()

   {



      if (startOn)

      {

         isUp = false;

         isDown = false;

         isOn = false;

         player.sturn = false;

      }



   }



}
