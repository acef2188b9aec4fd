/*
 * Plays a named clip from the shared MonsterSound list on this object's AudioSource, stopping any
 * clip already playing so each request starts over.
 */
using UnityEngine;



 

public class SoundController : MonoBehaviour

{



   AudioSource sound;







   private void Awake()



   {





      sound = GetComponent<AudioSource>();





   }







   public void PlaySound(string name)



   {



      if (sound.isPlaying)

      {



         sound.Stop();



      }

      

      // MonsterSound.instance must exist; an unknown name assigns a null clip.
      sound.clip = MonsterSound.instance.OnPlaySound(name);



      sound.Play();



   }

}
