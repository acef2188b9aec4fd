using UnityEngine;

/// <summary>
/// Moves a minimap icon along x to match target's place in the level.
/// </summary>
public class MapBlip : MonoBehaviour
{
   private RectTransform miniRT;

   public GameObject target;

    private RectTransform thisRect;
    // Start is called before the first frame update
    void Start()
    {
        miniRT = MiniMap.Instance.thisRT;
        thisRect = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (target == null)
            return;
        Vector3 p = thisRect.localPosition;
        // Subtracting half the width centres 0..100 percent on the map; at 50 percent the icon
        // sits at x 0.
        p.x = WorldToMapPos(MiniMap.Instance.GetWorldPosX(target.transform.position)) - miniRT.rect.width / 2;
        thisRect.localPosition = p;
    }

    private float WorldToMapPos(float xPos)
    {
        // Turns a 0..100 percent into map units; 25 on a 200-wide map gives 50.
        return xPos * miniRT.rect.width / 100;
    }
}
