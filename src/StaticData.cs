/// <summary>
/// The run state that survives scene loads: lives, HP and stars. Plain class with a lazily created
/// instance, so it owns no scene object.
/// </summary>
public class StaticData
{
    static StaticData instance = null;
    public static StaticData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StaticData();
            }
            return instance;
        }
    }

    public const int defaultLife = 2;
    public const float maxHp = 100f;

    // What the scene's player starts with, handed out by GetData.
    public static int Life;
    public static float Hp;

    public int Star;
    public int life = defaultLife;
    public float hp = maxHp;

    /// <summary>
    /// A new run: default lives, full HP, no stars.
    /// </summary>
    public void NewRun()
    {
        life = defaultLife;
        hp = maxHp;
        Star = 0;
    }

    /// <summary>
    /// Takes the player's current life and HP.
    /// </summary>
    public void SetData()
    {
        life = PlayerStatus.instance.life;
        hp = PlayerStatus.instance.Hp;
    }

    /// <summary>
    /// Hands the run state to the player through Life and Hp: the carried HP at a scene start,
    /// full HP on a revive.
    /// </summary>
    public void GetData(bool sceneStart)
    {
        Life = life;
        Hp = sceneStart ? hp : maxHp;
    }
}
