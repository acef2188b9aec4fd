using UnityEngine;



 

public class BackSound : MonoBehaviour

{



   AudioSource thisSound;



   // Start is called before the first frame update

   void Start()

   {



      thisSound = GetComponent<AudioSource>();



      

      // Plays the clip set on the AudioSource once at start; looping depends on its settings.
      thisSound.Play();



   }



 

   void Update()

   {



   }

}
