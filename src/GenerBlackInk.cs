using UnityEngine;

public class GenerBlackInk : MonoBehaviour
{
    public GameObject ink;
    // Use this for initialization
    void Awake ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {

	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            // Activating ink that is already active changes nothing.
            ink.SetActive(true);
        }
    }
}
