/// <summary>
/// The stage scenes in play order. Boss stage i is followed by normal stage i + 1; the title
/// scene is "Main", build index 0.
/// </summary>
public static class SceneNames
{
    public static string[] normalStages = { "Stage1", "Stage2", "Stage3", "Stage4" };
    public static string[] bossStages = { "Stage1_Boss", "Stage2_Boss", "Stage3_Boss", "Stage4_Boss" };
}
