using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Boots the game as the phone would: the boot scene first, which opens "GameScence"; then runs
/// frames until the main menu shows and prints what it shows.
/// </summary>
public static class Program
{
    public static int Main()
    {
        GameScenes.Register();
        SceneManager.LoadScene(0);
        for (int frame = 0; frame < 300 && !Host.Quitted && Object.FindObjectOfType<MainPanel>() == null; frame++)
        {
            Host.Step();
        }
        Host.Run(0.5f);
        Debug.Log("Main menu: " + GameScenes.DescribeMenu());
        return 0;
    }
}
