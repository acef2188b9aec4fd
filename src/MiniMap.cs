/*
 * Minimap singleton that turns world x positions into a percentage along the level. The
 * MapSize-tagged object's first and second children mark the level's left and right ends.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour
{
    public static MiniMap Instance;

    private GameObject background;

    private Transform start;
    [HideInInspector]
    public Transform end;

    [HideInInspector]
    public RectTransform thisRT;
    // Start is called before the first frame update
    void Awake()
    {
        // Only the first instance is kept as Instance.
        if (Instance == null)
            Instance = this;
        thisRT = GetComponent<RectTransform>();
        background = GameObject.FindGameObjectWithTag("MapSize");
        // Child order matters: child 0 is the start marker and child 1 the end.
        start = background.transform.GetChild(0);
        end = background.transform.GetChild(1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Example: start at x 10, end at x 110 and pos at x 60 gives 50 / 100 * 100 = 50.
    /// </summary>
    public float GetWorldPosX(Vector3 pos)
    {
        var xPos = pos.x - start.position.x;
        var bgX = 0f;
        if (start != null && end != null)
        {
            bgX = BackgroundSize();
        }
        return xPos / bgX * 100;
    }

    private float BackgroundSize()
    {
        return end.position.x - start.position.x;
    }
}
