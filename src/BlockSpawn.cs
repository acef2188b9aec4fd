using UnityEngine;

/// <summary>
/// While isSpawn, puts a moving block at this point every spawnTime seconds.
/// </summary>
public class BlockSpawn : MonoBehaviour
{
    public static BlockSpawn Instance;

    public bool isSpawn;
    public GameObject block;
    public float spawnTime = 2f;

    float timer;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (!isSpawn)
        {
            return;
        }

        timer += Time.deltaTime;
        if (timer >= spawnTime)
        {
            timer = 0;
            GameObject newBlock = Instantiate(block, transform.position, Quaternion.identity);
            newBlock.GetComponent<BlockMove>().isMove = true;
        }
    }
}
