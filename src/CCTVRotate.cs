using UnityEngine;



 

public class CCTVRotate : MonoBehaviour

{



   float thisRotate;



   public float maxAngle;



   public float minAngle;



   public int speed;

   // Start is called before the first frame update

   void Start()

   {

      // The sweep starts from the placed z angle, read from -180 to 180.
      thisRotate = transform.eulerAngles.z > 180f ? transform.eulerAngles.z - 360f : transform.eulerAngles.z;

   }



   // Update is called once per frame

   void Update()

   {





      thisRotate += Time.deltaTime * speed;



      // Speed flips sign at each limit, so the camera sweeps back and forth between minAngle and
      // maxAngle.
      if (speed > 0 && thisRotate > maxAngle)

      {

         speed *= -1;

      }

      else if (speed < 0 && thisRotate < minAngle)

      {

         speed *= -1;



      }

      transform.rotation = Quaternion.Euler(new Vector3(0, 0, thisRotate));



   }

}
