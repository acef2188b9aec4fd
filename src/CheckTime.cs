/*
 * Reports 100 percent progress for one achievement through Unity's Social API when the object
 * starts.
 */
using UnityEngine;



 

public class CheckTime : MonoBehaviour

{



    void Start()

    {



      Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, null);



    }



 

    void Update()

    {



    }

}
