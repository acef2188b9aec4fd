/// <summary>
/// One save slot: the index into SceneNames.normalStages of the stage to play, and the lives left.
/// </summary>
[System.Serializable]
public class SaveData_001
{
    public int stageClear;
    public int life;
}
