/*
 * Drives the boot scene (build index 0) and the main scene through the host. With the stub's
 * signature check refusing, boot shows one toast, then loads the main menu and never initialises
 * the SDK. Sending Init by hand runs the SDK start-up that the check otherwise skips. The back key
 * and the game-over back button are checked through the events they leave in SdkHost and the scene
 * they leave loaded.
 */
using System.Linq;
using lygame;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void Boot_RefusedSignature_ShowsToastAndLoadsGameSceneKeepingTheLoader()
    {
        SceneManager.LoadScene(0);
        Host.Run(0.05f);
        Assert.Equal(new[] { "签名无效" }, SdkHost.Toasts);
        Assert.Null(Find<MainPanel>());
        // At 0.05 s the toast is up but the menu is not; only after a further 0.2 s is the menu
        // there, with the loader object still alive beside it.
        Host.Run(0.2f);
        Assert.NotNull(Find<MainPanel>());
        Assert.NotNull(Find<GameLoder>());
        Assert.False(SdkHost.Initialised);
    }

    [Fact]
    public void Boot_BehindTheCheck_InitialisesTheSdkAndRetriesTheRankUpdateEveryMinute()
    {
        SceneManager.LoadScene(0);
        Host.Step();
        // RankCode -1 makes the stub board answer the Init-time rank update with an error. Setting
        // it back to 0 and running on must give exactly one more updateRankInfo, two in all.
        SdkHost.RankCode = -1;
        Named("GameLoder").SendMessage("Init");
        Assert.True(SdkHost.Initialised);
        Assert.Equal(new[] { "game_start", "count_splash", "updateRankInfo" }, SdkHost.Events);
        Assert.Equal("sysplash", SdkHost.Ads.Single());
        Assert.NotNull(SdkHost.AwakenListener);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(-1, Application.targetFrameRate);
        Assert.Matches("^游客[0-9]{4}$", DataManager.GetInstance().UserInfo.user_name);
        SdkHost.RankCode = 0;
        Host.Run(121, 0.5f);
        Assert.Equal(2, SdkHost.Events.Count(e => e == "updateRankInfo"));
    }

    [Fact]
    public void BackKey_OnThePhone_OpensTheExitDialogAndQuits()
    {
        StartGame();
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Contains("openExitGame", SdkHost.Events);
        Assert.True(Host.Quitted);
    }

    [Fact]
    public void GameOver_Back_ReloadsTheBootScene()
    {
        MainPanel main = StartGame();
        main.GamePage.SetActive(true);
        GameObject over = main.GamePage.transform.Find("GameOverPanel").gameObject;
        over.SetActive(true);
        Host.Step();
        Click(over.GetComponent<GameOverPanel>().BackBtn);
        Host.Run(0.05f);
        Assert.Null(Find<MainPanel>());
        // The constructor's SdkHost.Reset empties the toasts, so Single shows the refusal ran
        // once, for this reload only.
        Assert.Equal("签名无效", SdkHost.Toasts.Single());
    }
}
