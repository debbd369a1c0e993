using System;
using System.IO;
using System.Linq;
using lygame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh player with a save folder of its own, the example's scenes
/// registered, and the game's static state back at its defaults.
/// </summary>
public abstract class GameTest
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "cannon-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Fresh();
        SdkHost.Reset();
        typeof(GameData).TypeInitializer.Invoke(null, null);
        GunCol.isStartFire = GunCol.CanFire = GamePanel.isNewLv = false;
    }

    protected Data Saved => DataManager.GetInstance().GameData;

    /// <summary>A fresh player on the same phone: the save folder stays.</summary>
    protected void Fresh()
    {
        Host.Reset();
        Host.SetDataPath(dataPath);
        GameScenes.Register();
    }

    /// <summary>Opens "GameScence" and runs its first frames: the main menu shows.</summary>
    protected MainPanel StartGame()
    {
        SceneManager.LoadScene("GameScence");
        Host.Run(0.2f);
        return Find<MainPanel>();
    }

    /// <summary>From the main menu into stage 1 of a level through its level cell.</summary>
    protected GunCol PlayLevel(int level)
    {
        MainPanel main = StartGame();
        Click(main.levelBtn);
        Host.Step();
        Click(Cell(level).GetComponent<Button>());
        Host.Step();
        return Find<GunCol>();
    }

    protected Transform Cell(int level) =>
        Find<LvPageCol>().transform.Find("Panel_Scroll/Viewport/Panel_Grid").GetChild(level - 1);

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static GameObject Named(string name) => GameObject.Find(name);

    protected static GameObject Box(string name) => Boxes().First(b => b.name == name);

    /// <summary>A tap on the game page once the cannon is ready again: it fires; the newest bullet.</summary>
    protected static GameObject Fire(GunCol gun)
    {
        Host.Run(0.35f);
        Click("FireBtn");
        return GameObject.FindGameObjectsWithTag("Bullet").Last();
    }

    protected static GameObject[] Boxes() => GameObject.FindGameObjectsWithTag("Cube");

    protected static void Click(Button button) => button.onClick.Invoke();

    protected static void Click(string name) => Named(name).GetComponent<Button>().onClick.Invoke();

    /// <summary>Every box falls below the tables, as after a good shot.</summary>
    protected static void KnockAllOff()
    {
        foreach (GameObject box in Boxes())
        {
            box.transform.position = new Vector3(0, -4, 10);
        }
    }

    protected string SavedJson() => File.ReadAllText(Path.Combine(dataPath, "GameData.json"));

    protected static bool Heard(string clip) => Host.Sounds.Any(s => s.clip == clip);
}
