/*
 * Holds a shared clip list behind a static instance. OnPlaySound returns the first clip whose name
 * matches, or null when none does.
 */
using UnityEngine;



 

public class MonsterSound : MonoBehaviour

{





   public AudioClip[] sounds;



   public static MonsterSound instance;





   private void Awake()

   {





      // The first instance to wake keeps the slot; later ones leave it unchanged.
      if (instance == null)

      {



         instance = this;



      }



   }



   void Update()





   {



   }





   public AudioClip OnPlaySound(string name)



   {





      for (int i = 0; i < sounds.Length; i++)



      { 

         if (sounds[i].name == name)



         {



            return sounds[i];





         }



      }



      return null;



   }





}
