using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: what Unity's player would do. It sets the build list, loads the title scene
/// ("Main"), clicks New Game, builds the first stage when it loads, plays a few seconds of it
/// (walk right, jump, aim and shoot at the enemy, pass the star and the checkpoint) and prints what
/// came out. Saves and options go to the folder given as the first argument, or a new temporary one.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Debug.toConsole = false;
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-play-" + Guid.NewGuid().ToString("N"));
        SceneManager.buildScenes.Add("Main");
        SceneManager.buildScenes.AddRange(SceneNames.normalStages);
        SceneManager.buildScenes.AddRange(SceneNames.bossStages);
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("scene loaded: " + scene.name + " (build index " + scene.buildIndex + ")");
            if (scene.name == "Main") Scenes.Title();
            else if (scene.name == SceneNames.normalStages[0]) Scenes.Stage1();
        };

        SceneManager.LoadScene(0);
        Host.Run(0.2f);
        Console.WriteLine("save slots: " + SaveSystem.numOfData);
        Console.WriteLine("language: " + OptionData.data.language + ", New Game label: " + GameObject.Find("NewGameText").GetComponent<Text>().text);

        GameObject.Find("NewGame").GetComponent<Button>().onClick.Invoke();
        Host.Run(0.04f);
        Console.WriteLine("save slots: " + SaveSystem.numOfData + ", current slot " + SaveSystem.currentSaveSlot
            + " at stage " + SceneNames.normalStages[SaveSystem.saveData[SaveSystem.currentSaveSlot].stageClear]);

        GameObject player = GameObject.FindWithTag("Player");
        EnemyObject enemy = UnityEngine.Object.FindObjectOfType<EnemyObject>();
        Report(player, enemy);

        Input.SetAxis("Horizontal", 1);
        Host.Run(0.5f);
        Input.SetButton("Jump", true);
        Host.Frame();
        Input.SetButton("Jump", false);
        Host.Run(0.2f);
        Console.WriteLine("jumping: player at " + player.transform.position);
        Host.Run(1.5f);
        Input.SetAxis("Horizontal", 0);
        Host.Run(0.5f);
        Console.WriteLine("walked right: player at " + player.transform.position + ", stars " + StaticData.Instance.Star
            + ", checkpoint at " + CheckPointManager.Instance.currentCheck.position);

        Input.mousePosition = Camera.main.WorldToScreenPoint(enemy.transform.position);
        Input.SetMouseButton(0, true);
        Host.Run(0.1f);
        Console.WriteLine("bullets: " + UnityEngine.Object.FindObjectsOfType<Bullet>().Length);
        Host.Run(0.9f);
        Input.SetMouseButton(0, false);
        Host.Run(1f);
        Report(player, enemy);

        if (Host.exceptions.Count > 0)
        {
            Console.WriteLine("errors in the game's scripts: " + Host.exceptions.Count);
            foreach (Exception e in Host.exceptions.Take(5)) Console.WriteLine(e);
            return 1;
        }
        return 0;
    }

    static void Report(GameObject player, EnemyObject enemy)
    {
        PlayerStatus status = player.GetComponent<PlayerStatus>();
        Console.WriteLine("player at " + player.transform.position + ", HP " + status.Hp + ", lives " + status.life
            + ", ammo " + ChangeWeapon.Instance.CurrentWeapon.currentBullet + (ChangeWeapon.Instance.current == 0 ? " (basic weapon, unlimited)" : "")
            + "; enemy HP " + enemy.curHp);
    }
}
