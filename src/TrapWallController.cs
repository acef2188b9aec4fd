using UnityEngine;



 

//몬스터 생성기가 달려있는 벽의 컨트롤러 입니다.

public class TrapWallController : MonoBehaviour

{





   TrapWall[] childs;



   public GenerTrapMonster[] generMon;



   [HideInInspector]

   public int monsterCounting;



   /// <summary>
   /// Set by the child walls once they reach full height.
   /// </summary>
   public bool isUp;







   /// <summary>
   /// For area-triggered walls the monster count does not lower the wall.
   /// </summary>
   public bool isArea;





   bool startOn;



   // 몬스터가 있는지 확인하는 불린



   [HideInInspector]

   public bool noMonster;







   SoundController thisSound;





   void Start()

   {



      thisSound = GetComponent<SoundController>();



      childs = GetComponentsInChildren<TrapWall>();



      startOn = true;

   }



   void Update()

   {



      //벽이 올라와 있는 상태에서 몬스터가 없는 상태면 벽을 내려 줍니다.

      if (isUp && noMonster && !isArea)



      {

         DownWall();



      }



   }



   // 벽이 올라오는 메서드 입니다.

   public void GoUpWall()

   {





      thisSound.PlaySound("WallUp");



      // Spawners get a back reference so their monsters are counted against this wall.
      foreach (var item in generMon)

      {



         //몬스터 생성기에게 트랩 컨트롤러 자신을 던져 줍니다.

         item.thisController = this;



         // 몬스터 생성기의 스위치를 켭니다.

         item.on = true;



      }



      foreach (var item in childs)

      {



         // Walls already raised are left alone so a repeat trigger does not restart them.
         if (!item.isOn)

         {



            item.thisControll = this;



            item.isUp = true;



         }

      }



   }



   //벽이 내려 가는 메서드 입니다.

   public void DownWall()

   {





      foreach (var item in childs)

      {



         item.thisControll = this;



         item.isDown = true;

      }



      // Spawners are switched off, but monsters already spawned stay alive.
      foreach (var item in generMon)

      {



         item.thisController = this;



         item.on = false;

      }



      noMonster = false;

   }

   private void OnDisable()

   {



      if (startOn)

      {

         // Clearing the count keeps a reused wall from starting with leftover monsters.
         monsterCounting = 0;



         isUp = false;



         DownWall();







         foreach (var item in childs)



         {



            // Raised walls keep their fill; only walls still down have the texture reset.
            if (item.isOn)



            {



               continue;



            }



            TrapWallFill t_fill = item.GetComponent<TrapWallFill>();



            //머테리얼 리셋

            if (t_fill != null)

            {



               // A texture offset y of 1 is the full, undamaged fill.
               t_fill.newTex.y = 1;







               t_fill.thisMater.mainTextureOffset = t_fill.newTex;





            }



         }







      }



   }

}
