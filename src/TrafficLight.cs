/*
 * Runs a crossing cycle: once warringTime seconds have passed the lights blink, and once trainTime
 * seconds have also passed the train is sent. GoGoTrain calls ResetTime when it reaches its
 * destination, which restarts the cycle with the lights off.
 */
using UnityEngine;



 

public class TrafficLight : MonoBehaviour

{

   //trainTime 이후에 열차가 통과하는 시간

   public float trainTime;



   // 경고 깜박임이 시작되는 시간

   public float warringTime;





   public GoGoTrain thisTrain;



   public Transform[] trafficLights;



   float LightTime;



   float checkTime;



   bool passTrain;

   // Start is called before the first frame update

   void Start()

   {



   }



 void FixedUpdate()



   {



      checkTime += Time.deltaTime;





      if (checkTime >= warringTime)



      {

         // passTrain is cleared right before it is tested, so the blink test below depends only on
         // LightTime.
         passTrain = false;

         LightTime += Time.deltaTime;



         SetTrafficLight(true);

         // Each 1 s blink period shows the lit sprite for 0 to 0.5 s and the unlit one for 0.5 to
         // 1 s, then LightTime wraps to 0.
         if (LightTime >= 0.5f && !passTrain)

         {

            SetTrafficLight(false);

            if (LightTime >= 1)

            {



               LightTime = 0;



            }

         }



         // This test sits inside the warning branch, so the train leaves only after both
         // warringTime and trainTime have passed. GoGo is then set again on every step until
         // ResetTime runs.
         if (checkTime >= trainTime)



         {



            thisTrain.GoGo = true;





         }



      }



   }



   private void SetTrafficLight(bool Light=false)

   {



      foreach (var item in trafficLights)

      {



         SpriteRenderer t_light1 = item.GetComponent<SpriteRenderer>();

         // Each light needs a child at index 0 with a SpriteRenderer; true shows that child and
         // hides the parent sprite.
         SpriteRenderer t_light2 = item.transform.GetChild(0).GetComponent<SpriteRenderer>();



         if (Light)

         {

            t_light1.enabled = false;

            t_light2.enabled = true;



         }

         else

         {

            t_light1.enabled = true;

            t_light2.enabled = false;



         }

      }

   }



   public void ResetTime()

   {



      passTrain = true;



      SetTrafficLight(false);

      checkTime = 0;

      LightTime = 0;

   }



}
